/*
 * Guide step that points the player at the add-friend control in the hall. Each frame it asks that
 * control for a target object, and once one comes back it makes the object the click region and
 * highlight and runs base initialization.
 */
using UnityEngine;

public class NewbieGuideClickAddFriendScript : NewbieGuideBaseScript
{
    public NewbieGuideClickAddFriendScript()
    {
    }

    /// <summary>
    /// Left empty so that the lookup happens in Update, where it is retried every frame until it
    /// succeeds.
    /// </summary>
    protected override void Initialize()
    {
    }

    protected override void Update()
    {
        if (base.isInitialize)
        {
            return;
        }
        UIAddFriendControl control = Assets.Scripts.Common.MonoSingleton<UIHallManager>.GetInstance().addFriendControl as UIAddFriendControl;
        GameObject newbieGuideAddFriendGameObject = control.GetNewbieGuideAddFriendGameObject();
        // A null result means the object isn't available yet, so nothing is set and the lookup
        // runs again on the next frame.
        if (null != newbieGuideAddFriendGameObject)
        {
            base.SetClickRegion(newbieGuideAddFriendGameObject);
            base.AddHighLightGameObject(newbieGuideAddFriendGameObject, true);
            base.Initialize();
        }
    }

    protected override bool IsDelegateClickEvent()
    {
        return true;
    }

    protected override bool IsDelegateModalControl()
    {
        return true;
    }
}
