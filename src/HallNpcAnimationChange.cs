using System.Collections;
using UnityEngine;

/// <summary>
/// On a hall NPC (the smith): plays the NPC's animation of an action type (the clip named after
/// the type) and, when it is not looped, calls back once the clip has played.
/// </summary>
public class HallNpcAnimationChange : MonoBehaviour
{
    public enum Action_Type
    {
        BASE,
        SMITHY,
        SMITHY_ATTACK_UI,
        SMITHY_ATTACK_UI_NO,
        ACTION_LOBBY,
        ACTION_FUSION4_STRENGTH,
    }

    public delegate void ActionCompleteEvent();

    private Action_Type mCurrentType;
    private object mParam;

    /// <summary>The action playing now.</summary>
    public Action_Type currentType
    {
        get { return mCurrentType; }
    }

    /// <summary>What the last action was played for (e.g. the item being fused), or null.</summary>
    public object param
    {
        get { return mParam; }
    }

    public void PlayActionType(Action_Type type)
    {
        PlayActionType(type, true, null, null);
    }

    public void PlayActionType(Action_Type type, bool loop)
    {
        PlayActionType(type, loop, null, null);
    }

    public void PlayActionType(Action_Type type, bool loop, ActionCompleteEvent onComplete)
    {
        PlayActionType(type, loop, onComplete, null);
    }

    /// <summary>
    /// Plays the clip of that type (looped or once); onComplete runs when a clip played once ends.
    /// </summary>
    public void PlayActionType(Action_Type type, bool loop, ActionCompleteEvent onComplete, object param)
    {
        mCurrentType = type;
        mParam = param;
        StopAllCoroutines();
        float length = 0f;
        Animation anim = GetComponentInChildren<Animation>();
        if (anim != null)
        {
            string clipName = type.ToString();
            anim.wrapMode = loop ? WrapMode.Loop : WrapMode.Once;
            if (anim.Play(clipName) && anim.GetClip(clipName) != null)
            {
                length = anim.GetClip(clipName).length;
            }
        }
        if (!loop && onComplete != null)
        {
            StartCoroutine(CompleteAfter(length, onComplete));
        }
    }

    private IEnumerator CompleteAfter(float seconds, ActionCompleteEvent onComplete)
    {
        if (seconds > 0f)
        {
            yield return new WaitForSeconds(seconds);
        }
        onComplete();
    }
}
