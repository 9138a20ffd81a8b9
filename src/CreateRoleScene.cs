/*
 * Spins the create-preview model after a pause. ChooseRoleScene sets autoRotationGameObject and
 * toggles isFingerControl; each change of that flag resets the wait, so after a finger lets go the
 * model stays still for roleAutoRotateDelayTime seconds, then turns at roleAutoRotateSpeed degrees
 * per second. roleData pairs each preview prefab with its background.
 */
using System;
using UnityEngine;

public class CreateRoleScene : MonoBehaviour
{
    [Serializable]
    public class RoleData
    {
        public GameObject role;

        public GameObject background;
    }

    public float roleAutoRotateSpeed = 2f;

    public float roleAutoRotateDelayTime = 1f;

    public CreateRoleScene.RoleData[] roleData;

    private bool mIsFingerControl;

    private float mCurrentDelayTime;

    public GameObject autoRotationGameObject;

    public bool isFingerControl
    {
        get
        {
            return this.mIsFingerControl;
        }
        set
        {
            if (this.mIsFingerControl != value)
            {
                this.mIsFingerControl = value;
                // Restarting the delay on either change makes the model pause after a drag ends.
                this.mCurrentDelayTime = 0f;
            }
        }
    }

    private void Update()
    {
        if (!this.isFingerControl)
        {
            if (null != this.autoRotationGameObject)
            {
                // E.g. with a 1 s delay at 0.02 s per frame, about 50 frames pass before turning
                // begins.
                if (this.mCurrentDelayTime < this.roleAutoRotateDelayTime)
                {
                    this.mCurrentDelayTime += Time.deltaTime;
                }
                else
                {
                    this.autoRotationGameObject.transform.Rotate(Vector3.up, this.roleAutoRotateSpeed * Time.deltaTime);
                }
            }
        }
    }
}
