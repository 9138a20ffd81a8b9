/*
 * Guides the player to the grab button of one player entry in the summon beast grab panel, chosen
 * by Param[0], and marks that entry as part of the guide. The step does not end on the click. It
 * ends when the grab result control raises GrabCompleteEvent, whose handler unsubscribes via
 * ForceClear and then dispatches completion, because automatic dispatch is off.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class NewbieGuideClickSummonBeastFragmentGrabPlayerScript : NewbieGuideBaseScript
{

    /// <summary>
    /// Holds the entry returned for Param[0]. It is assigned even when the entry has no grab
    /// button.
    /// </summary>
    private UISummonGrabItem mItem;

	protected override void Initialize()
    {
        mItem = Singleton<UIHallManagerRegister>.GetInstance().summonBeastGrabPanel.GetNewbieGuideRobPlayer(currentConf.Param[0]);
        GameObject btn = null;

        // An entry without a grab button leaves btn null and ends in the Error branch below.
        // isNewbieGuide is set only when both the entry and its button exist.
        if (null != mItem && null != mItem.grabBtn)
        {
            btn = mItem.grabBtn.gameObject;
            mItem.isNewbieGuide = true;
        }

        if (null != btn)
        {
            SetClickRegion(btn);
            AddHighLightGameObject(btn, true);

            // Subscribed only on success, so GrabCompleteHandler is hooked only while a real grab
            // button is the target.
            Singleton<UIHallManagerRegister>.GetInstance().summonBeastGrabResultControl.GrabCompleteEvent += GrabCompleteHandler;

            base.Initialize();
        }

        else
        {
            Error("NewbieGuideClickSummonBeastFragmentGrabPlayerScript初始化失败，找不到按钮");
        }
    }

    protected override void ForceClear()
    {
        Singleton<UIHallManagerRegister>.GetInstance().summonBeastGrabResultControl.GrabCompleteEvent -= GrabCompleteHandler;
    }

    private void GrabCompleteHandler()
    {
        ForceClear();
        DispatchCompleteEvent();
    }

    protected override bool IsDelegateAutoDispatchCompleteEvent()
    {
        return false;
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
