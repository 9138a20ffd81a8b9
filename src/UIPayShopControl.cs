/*
 * Drives a pay-shop screen that switches between two lottery panels, an award panel and a
 * duplicate-award panel, and lets the player pick a lottery by tapping one of two 3D boxes in the
 * scene. Every switch runs PreChangeViewType, which hides the current panel and turns tapping off,
 * then PostChangeViewType, which records the new type, shows its panel and, for the lottery views,
 * focuses the hall camera and turns tapping back on. Switches come from a registered notification,
 * from box taps read in the finger-update handler, or from direct calls. Completion events from
 * the award panels and the lotteries are forwarded to this control's CompleteEvent and
 * CloseCompleteEvent.
 */
using System;
using UnityEngine;
using PkgData;
using PkgCS;
using Assets.Scripts.Common;

public class UIPayShopControl : UIBaseControl
{
    public LayerMask uiLayer;
    public LayerMask boxLayer;
    public GameObject background;
    public GameObject closeButton;
    public UIPayShopNewLottery leftLottery;
    public UIPayShopNewLottery rightLottery;
    public UIPayShopDuplicateAward duplicateAward;
    public UIPayShopAward award;
    public UIPayShopNotificationConst.PayShopViewType viewType { get; private set; }

	public delegate void PayShopDelegate();

	public event PayShopDelegate CompleteEvent;
	public event PayShopDelegate CloseCompleteEvent;

    GameObject bronzeBox;
    GameObject goldBox;

    /// <summary>
    /// Passed to FocusCamera as its last argument. OnControlEnable sets it to true and each lottery
    /// view clears it after use, so only the first lottery focus after each enable passes true.
    /// </summary>
    bool mResetCameraLastPos = true;
    /// <summary>
    /// Gates box taps in CheckMouse. It is false during a switch and while an award panel is shown,
    /// and true only while a lottery view is shown.
    /// </summary>
    bool mEnableFinger = true;

    public void PreChangeViewType()
    {
        switch (viewType)
        {
            case UIPayShopNotificationConst.PayShopViewType.LotteryLeft:
                leftLottery.Hide();
                closeButton.SetActive(false);
                break;
            case UIPayShopNotificationConst.PayShopViewType.LotteryRight:
                rightLottery.Hide();
                closeButton.SetActive(false);
                break;
            case UIPayShopNotificationConst.PayShopViewType.Award:
                award.gameObject.SetActive(false);
                break;
            case UIPayShopNotificationConst.PayShopViewType.DuplicateAward:
                duplicateAward.gameObject.SetActive(false);
                break;
        }

        // Cleared before the new view is shown, so a tap arriving mid-switch does nothing. Only
        // the lottery cases in PostChangeViewType set it back to true.
        mEnableFinger = false;
    }

    public void PostChangeViewType(UIPayShopNotificationConst.PayShopViewType type)
    {
        // Assigned before the switch so CheckMouse compares taps against the new view. A type with
        // no case here leaves no panel shown and tapping off.
        viewType = type;
        switch (viewType)
        {
            case UIPayShopNotificationConst.PayShopViewType.LotteryLeft:
                leftLottery.Show();
                closeButton.SetActive(true);
                UIHallManager.Instance.hallScene.FocusCamera(HallUIFocusCameraConfig.Type.PayShopSilver, null, 0f, mResetCameraLastPos);
                mResetCameraLastPos = false;
                mEnableFinger = true;
                break;
            case UIPayShopNotificationConst.PayShopViewType.LotteryRight:
                rightLottery.Show();
                closeButton.SetActive(true);
                UIHallManager.Instance.hallScene.FocusCamera(HallUIFocusCameraConfig.Type.PayShopGold, null, 0f, mResetCameraLastPos);
                mResetCameraLastPos = false;
                mEnableFinger = true;
                break;
            case UIPayShopNotificationConst.PayShopViewType.Award:
                award.gameObject.SetActive(true);
                mEnableFinger = false;
                break;
            case UIPayShopNotificationConst.PayShopViewType.DuplicateAward:
                duplicateAward.gameObject.SetActive(true);
                mEnableFinger = false;
                break;
        }
    }

    /// <summary>
    /// Notification callback. param[0] must hold a PayShopViewType, or the cast throws.
    /// </summary>
    void ChangeViewType(object[] param)
    {
        this.ChangeViewType((UIPayShopNotificationConst.PayShopViewType)param[0]);
    }

    public void ChangeViewType(UIPayShopNotificationConst.PayShopViewType type)
    {
        PreChangeViewType();
        PostChangeViewType(type);
    }

    #region Control

    protected override void OnPreInitialize()
    {
        RegisterNotification(UIPayShopNotificationConst.PayShopControlChangeView, ChangeViewType);

        leftLottery.PreInitialize();
        rightLottery.PreInitialize();
        // Both award panels report to the same handler, which raises this control's CompleteEvent.
        award.CompleteEvent += AnimationCompleteHandler;
        duplicateAward.CompleteEvent += AnimationCompleteHandler;
    }

    protected override void OnInitialize()
    {
        // If "shopscale" is not found, both box fields stay null and the lotteries are initialized
        // with null boxes. A tap then matches neither box.
        GameObject scaleNode = GameObject.Find("shopscale");
        if (scaleNode != null)
        {
            goldBox = scaleNode.transform.FindChild("Mofang_2").gameObject;
            bronzeBox = scaleNode.transform.FindChild("Mofang_1").gameObject;
        }

        leftLottery.Initialize(DungeonAwardType.PayShopSilver, goldBox, bronzeBox);
        rightLottery.Initialize(DungeonAwardType.PayShopGold, goldBox, bronzeBox);

        // Either lottery closing raises this control's CloseCompleteEvent.
        leftLottery.CloseCompleteEvent += LotteryCompleteHandler;
        rightLottery.CloseCompleteEvent += LotteryCompleteHandler;

        UIEventListener.Get(closeButton).onClick = CloseClickHandler;
    }

    void LotteryCompleteHandler()
    {
        if (CloseCompleteEvent != null)
			CloseCompleteEvent();
    }

    protected override void OnControlEnable()
    {
        mResetCameraLastPos = true;
        // Subscribed on enable and removed on disable, so taps are handled only while the control
        // is enabled.
        Singleton<FingerInputManager>.GetInstance().Gesture.OnFingersUpdated += this.FingersUpdatedHandler;
    }

    protected override void OnControlDisable()
    {
        Singleton<FingerInputManager>.GetInstance().Gesture.OnFingersUpdated -= FingersUpdatedHandler;
    }

    void FingersUpdatedHandler()
    {
        FingerList touchs = Singleton<FingerInputManager>.GetInstance().Gesture.Touches;
        // Only the first touch is examined.
        if (touchs == null || touchs.Count == 0) return;
        CheckMouse(touchs[0]);
    }

    void CheckMouse(Finger finger)
    {
        if (!mEnableFinger) return;
        Ray ray = UIHallManager.Instance.uiCamera.ScreenPointToRay(finger.Position);

        RaycastHit hitInfo;
        // The UI camera is checked first, within 20 units on uiLayer. A tap that hits UI stops
        // here, so boxes behind the UI are never picked.
        if (Physics.Raycast(ray, out hitInfo, 20, (int)uiLayer))
        {
            return;
        }

        ray = Camera.main.ScreenPointToRay(finger.Position);
        if (Physics.Raycast(ray, out hitInfo, 20, (int)boxLayer))
        {
            GameObject box = hitInfo.collider.gameObject;
            // The gold box opens the right lottery and the bronze box the left. Tapping the box of
            // the lottery already shown does nothing.
            if (box == goldBox
                && viewType != UIPayShopNotificationConst.PayShopViewType.LotteryRight)
            {
                ChangeViewType(UIPayShopNotificationConst.PayShopViewType.LotteryRight);
            }
            else if (box == bronzeBox
                && viewType != UIPayShopNotificationConst.PayShopViewType.LotteryLeft)
            {
                ChangeViewType(UIPayShopNotificationConst.PayShopViewType.LotteryLeft);
            }
        }
    }

    protected override void OnDispose()
    {
        leftLottery.Dispose();
        rightLottery.Dispose();
    }

    protected override void OnIntializeRepeat()
    {
        Singleton<PayShopDataManager>.GetInstance().InvalidatePayInfo();
    }

    #endregion

    void CloseClickHandler(GameObject go)
    {
        // The close button leaves the shop through the hall manager rather than hiding this
        // control directly.
        UIHallManager.Instance.ChangeViewType(UIHallManager.ViewType.PayShop_FinishGet);
    }

    public GameObject GetNewbieGuideLottryButton(uint type, uint param)
    {
        // Bronze maps to the left lottery and gold to the right. Any other type returns null.
        if (type == (uint)UIPayShopNewLottery.PayShopNewLotteryType.PayShopBronze)
        {
            return leftLottery.GetNewbieGuideConfirmButton(param);
        }
        else if (type == (uint)UIPayShopNewLottery.PayShopNewLotteryType.PayShopGold)
        {
            return rightLottery.GetNewbieGuideConfirmButton(param);
        }
        return null;
    }

    public GameObject GetNewbieGuideConfirmButton(uint type)
    {
        // 0 selects the award panel's confirm button and 1 the duplicate-award panel's. Other
        // values return null.
        if (type == 0u)
        {
            return award.confirmButton;
        }
        else if (type == 1u)
        {
            return duplicateAward.confirmButton;
        }

        return null;
    }


	public void AnimationCompleteHandler()
	{
		if (CompleteEvent != null)
			CompleteEvent();
	}

    public GameObject GetNewbieGuideCloseButton()
    {
        return this.closeButton;
    }
}
