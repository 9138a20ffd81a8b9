using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// On the guild map's camera: brings the camera to a place a panel asks for (one of the configs set
/// by SetConfigList), over moveTime seconds, and back to where it was before once the panel closes.
/// The moves run as coroutines, so they finish even while the component is switched off.
/// </summary>
public class FamilyHallUIFocusCamera : MonoBehaviour
{
    public float moveTime = 0.5f;

    private ListView<FamilyHallUIFocusCameraConfig> mConfigList = new ListView<FamilyHallUIFocusCameraConfig>();
    private Vector3 mStartPosition;
    private Quaternion mStartRotation;
    private bool mHasStart;
    private Coroutine mMove;

    public void SetConfigList(ListView<FamilyHallUIFocusCameraConfig> configList)
    {
        mConfigList = configList;
    }

    /// <summary>
    /// Moves the camera to the config of this type and index, or to target when one is given.
    /// rememberStart keeps where the camera is now as the place CancelFocus goes back to (a later
    /// move made without it keeps the first place). onArrived is called when the camera is there.
    /// </summary>
    public void SetFocus(FamilyHallUIFocusCameraConfig.Type type, Transform target, int actionHelperIndex, bool rememberStart, Action onArrived = null)
    {
        Transform destination = target;
        if (destination == null && mConfigList != null)
        {
            for (int i = 0; i < mConfigList.Count; i++)
            {
                if (mConfigList[i] != null && mConfigList[i].type == type && mConfigList[i].actionHelperIndex == actionHelperIndex)
                {
                    destination = mConfigList[i].destination;
                    break;
                }
            }
        }
        if (destination == null)
        {
            ssLogger.LogError("FamilyHallUIFocusCamera: no place for " + type + " " + actionHelperIndex);
            return;
        }
        if (rememberStart || !mHasStart)
        {
            mStartPosition = transform.position;
            mStartRotation = transform.rotation;
            mHasStart = true;
        }
        StartMove(destination.position, destination.rotation, onArrived);
    }

    /// <summary>Moves the camera back to where it was before the focus, then calls onReturned.</summary>
    public void CancelFocus(Action onReturned)
    {
        if (!mHasStart)
        {
            if (onReturned != null)
            {
                onReturned();
            }
            return;
        }
        mHasStart = false;
        StartMove(mStartPosition, mStartRotation, onReturned);
    }

    private void StartMove(Vector3 position, Quaternion rotation, Action onArrived)
    {
        if (mMove != null)
        {
            StopCoroutine(mMove);
        }
        mMove = StartCoroutine(Move(position, rotation, onArrived));
    }

    private IEnumerator Move(Vector3 position, Quaternion rotation, Action onArrived)
    {
        Vector3 fromPosition = transform.position;
        Quaternion fromRotation = transform.rotation;
        float passed = 0f;
        while (passed < moveTime)
        {
            passed += Time.deltaTime;
            float t = moveTime > 0f ? passed / moveTime : 1f;
            transform.position = Vector3.Lerp(fromPosition, position, t);
            transform.rotation = Quaternion.Lerp(fromRotation, rotation, t);
            yield return null;
        }
        transform.position = position;
        transform.rotation = rotation;
        mMove = null;
        if (onArrived != null)
        {
            onArrived();
        }
    }
}
