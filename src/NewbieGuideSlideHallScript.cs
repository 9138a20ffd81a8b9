/*
 * Guides the player through a set number of hall swipes, predicts which hall section they should
 * reach, and fixes the camera if it ends elsewhere. Initialize fixes targetHallType from the
 * current section, starts the slide control with Param[0], and subscribes to the hall scene's
 * SlideCompleteEvent. SlideCompleteHandler counts swipes up to Param[1], and a nonzero Param[2]
 * ends the swiping after that many seconds. DELAY_TIME later, Update completes if the section
 * matches the target, or else plays a camera action to the target and waits for it.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class NewbieGuideSlideHallScript : NewbieGuideBaseScript
{
    /// <summary>
    /// Seconds to wait after swiping ends before the section is compared with the target.
    /// </summary>
    private const float DELAY_TIME = 0.5f;

    /// <summary>
    /// Swipes counted by SlideCompleteHandler and compared against Param[1].
    /// </summary>
    private uint slideCount = 0;
    /// <summary>
    /// Time since isComplete was set. It only grows once swiping has ended.
    /// </summary>
    private float mCurrentTime = 0;
    /// <summary>
    /// Time spent swiping. It is used only when Param[2] is nonzero, as a timeout in seconds.
    /// </summary>
    private float mAutoTime = 0;
    /// <summary>
    /// Set when swiping ends, either by count or by timeout. It switches Update from the swipe
    /// phase to the delayed check.
    /// </summary>
    private bool isComplete = false;
    /// <summary>
    /// Section expected after the swipes. It is computed once in Initialize, before any swipe moves
    /// the hall.
    /// </summary>
    private HallScene.HallType targetHallType;
    /// <summary>
    /// Set once a corrective camera action has been started. It keeps the delayed check from
    /// starting another one and hands completion to the final block of Update.
    /// </summary>
    private bool isTypeError = false;

    public NewbieGuideSlideHallScript()
    {
    }

    protected override void Initialize()
    {
        targetHallType = InitTargetHallType();
        MonoSingleton<UINewbieGuideManager>.GetInstance().slideHallControl.StartSlide(currentConf.Param[0]);
        MonoSingleton<UINewbieGuideManager>.GetInstance().slideHallControl.controlEnabled = true;
        MonoSingleton<UIHallManager>.GetInstance().hallScene.SlideCompleteEvent += SlideCompleteHandler;

        base.Initialize();
    }

    private HallScene.HallType InitTargetHallType()
    {
        // Each helper maps Param[0] and Param[1] to a target from the section shown now. Param[1]
        // values 0 and 1 are treated alike because SlideCompleteHandler increments before
        // comparing, so both end after the first swipe. Sections without a helper default to
        // NORMAL.
        HallScene.HallType tmpHallType = MonoSingleton<UIHallManager>.GetInstance().hallScene.currentHallType;
        switch (tmpHallType)
        {
            case HallScene.HallType.NORMAL:
                {
                    return InitMainHallType();
                }
            case HallScene.HallType.PAGODA:
                {
                    return InitSkyType();
                }
            case HallScene.HallType.SHOP:
                {
                    return InitShopType();
                }
            case HallScene.HallType.SUMMON:
                {
                    return InitSummonType();
                }
            case HallScene.HallType.FOLLOW:
                {
                    return InitFollowType();
                }
            case HallScene.HallType.TRADE:
                {
                    return InitTradeType();
                }
            case HallScene.HallType.EQUIP_COMPOUND:
                {
                    return InitEquipType();
                }
            default:
                {
                    return HallScene.HallType.NORMAL;
                }
        }
    }

    /// <summary>
    /// From TRADE, Param[0]=0 gives EQUIP_COMPOUND. Param[0]=2 gives NORMAL for Param[1] 0 or 1,
    /// FOLLOW for 2, and SUMMON otherwise. Any other Param[0] gives NORMAL.
    /// </summary>
    private HallScene.HallType InitTradeType()
    {
        switch (currentConf.Param[0])
        {
            case 0:
                return HallScene.HallType.EQUIP_COMPOUND;
            case 2:
                if (currentConf.Param[1] == 0 || currentConf.Param[1] == 1)
                {
                    return HallScene.HallType.NORMAL;
                }
                else if (currentConf.Param[1] == 2)
                {
                    return HallScene.HallType.FOLLOW;
                }
                else
                {
                    return HallScene.HallType.SUMMON;
                }
            default:
                return HallScene.HallType.NORMAL;
        }
    }

    /// <summary>
    /// From FOLLOW, Param[0]=0 gives NORMAL for Param[1] 0 or 1, TRADE for 2, and EQUIP_COMPOUND
    /// otherwise. Param[0]=2 gives SUMMON whatever the count, and other values give NORMAL.
    /// </summary>
    private HallScene.HallType InitFollowType()
    {
        switch (currentConf.Param[0])
        {
            case 0:
                if (currentConf.Param[1] == 0 || currentConf.Param[1] == 1)
                {
                    return HallScene.HallType.NORMAL;
                }
                else if (currentConf.Param[1] == 2)
                {
                    return HallScene.HallType.TRADE;
                }
                else
                {
                    return HallScene.HallType.EQUIP_COMPOUND;
                }
            case 2:
                return HallScene.HallType.SUMMON;
            default:
                return HallScene.HallType.NORMAL;
        }
    }

    /// <summary>
    /// From EQUIP_COMPOUND, only Param[0]=2 moves the target: TRADE for Param[1] 0 or 1, NORMAL for
    /// 2, FOLLOW for 3, and SUMMON otherwise. Every other Param[0] falls through to NORMAL.
    /// </summary>
    private HallScene.HallType InitEquipType()
    {
        switch (currentConf.Param[0])
        {
            case 2:
                if (currentConf.Param[1] == 0 || currentConf.Param[1] == 1)
                {
                    return HallScene.HallType.TRADE;
                }
                else if (currentConf.Param[1] == 2)
                {
                    return HallScene.HallType.NORMAL;
                }
                else if (currentConf.Param[1] == 3)
                {
                    return HallScene.HallType.FOLLOW;
                }
                else
                {
                    return HallScene.HallType.SUMMON;
                }
        }

        return HallScene.HallType.NORMAL;
    }

    /// <summary>
    /// From SUMMON, only Param[0]=0 moves the target: FOLLOW for Param[1] 0 or 1, NORMAL for 2,
    /// TRADE for 3, and EQUIP_COMPOUND otherwise.
    /// </summary>
    private HallScene.HallType InitSummonType()
    {
        switch (currentConf.Param[0])
        {
            case 0:
                if (currentConf.Param[1] == 0 || currentConf.Param[1] == 1)
                {
                    return HallScene.HallType.FOLLOW;
                }
                else if (currentConf.Param[1] == 2)
                {
                    return HallScene.HallType.NORMAL;
                }
                else if (currentConf.Param[1] == 3)
                {
                    return HallScene.HallType.TRADE;
                }
                else
                {
                    return HallScene.HallType.EQUIP_COMPOUND;
                }
        }

        return HallScene.HallType.NORMAL;
    }

    /// <summary>
    /// From SHOP, only Param[0]=1 moves the target: NORMAL for Param[1] 0 or 1, and PAGODA
    /// otherwise.
    /// </summary>
    private HallScene.HallType InitShopType()
    {
        switch (currentConf.Param[0])
        {
            case 1:
                if (currentConf.Param[1] == 0 || currentConf.Param[1] == 1)
                {
                    return HallScene.HallType.NORMAL;
                }
                else
                {
                    return HallScene.HallType.PAGODA;
                }
        }

        return HallScene.HallType.NORMAL;
    }

    /// <summary>
    /// From PAGODA, only Param[0]=3 moves the target: NORMAL for Param[1] 0 or 1, and SHOP
    /// otherwise.
    /// </summary>
    private HallScene.HallType InitSkyType()
    {
        switch (currentConf.Param[0])
        {
            case 3:
                if (currentConf.Param[1] == 0 || currentConf.Param[1] == 1)
                {
                    return HallScene.HallType.NORMAL;
                }
                else
                {
                    return HallScene.HallType.SHOP;
                }
        }

        return HallScene.HallType.NORMAL;
    }

    /// <summary>
    /// From NORMAL, Param[0]=0 gives TRADE for Param[1] 0 or 1 and EQUIP_COMPOUND otherwise.
    /// Param[0]=1 gives PAGODA, 2 gives FOLLOW for 0 or 1 and SUMMON otherwise, and 3 gives SHOP.
    /// Anything else stays NORMAL.
    /// </summary>
    private HallScene.HallType InitMainHallType()
    {
        switch (currentConf.Param[0])
        {
            case 0:
                if(currentConf.Param[1] == 0 || currentConf.Param[1] == 1)
                {
                    return HallScene.HallType.TRADE;
                }
                else
                {
                    return HallScene.HallType.EQUIP_COMPOUND;
                }
            case 1:
                return HallScene.HallType.PAGODA;
            case 2:
                if(currentConf.Param[1] == 0 || currentConf.Param[1] == 1)
                {
                    return HallScene.HallType.FOLLOW;
                }
                else
                {
                    return HallScene.HallType.SUMMON;
                }
            case 3:
                return HallScene.HallType.SHOP;
            
        }

        return HallScene.HallType.NORMAL;
    }

    protected override void Update()
    {
        if (isComplete)
        {
            mCurrentTime += Time.deltaTime;
            // Once isTypeError is set this branch no longer runs, so the camera action is started
            // at most once.
            if (mCurrentTime > DELAY_TIME && !isTypeError)
            {
                if (MonoSingleton<UIHallManager>.GetInstance().hallScene.currentHallType != targetHallType)
                {
                    // Logs both sections before the correction so the mismatch can be seen.
                    ssLogger.Log(string.Format("currentHallType = {0} targetHallType = {1}", MonoSingleton<UIHallManager>.GetInstance().hallScene.currentHallType, targetHallType));
                    MonoSingleton<UIHallManager>.GetInstance().hallScene.PlayCameraAction(targetHallType, null);
                    isTypeError = true;
                }
                else
				{
					CompleteHandler();
				}
            }
        }
        else
        {
            // A Param[2] of zero turns the timeout off. Otherwise the swipe phase ends after
            // Param[2] seconds even if fewer than Param[1] swipes were made, with the same three
            // steps SlideCompleteHandler uses.
            if (currentConf.Param[2] != 0)
            {
                mAutoTime += Time.deltaTime;
                if (mAutoTime > currentConf.Param[2])
                {
                    MonoSingleton<UINewbieGuideManager>.GetInstance().slideHallControl.Complete();
                    isComplete = true;
                    ForceClear();
                }
            }
        }

        if (isTypeError)
        {
            // After a correction, the step waits until the scene shows the target section and no
            // camera action is still playing.
            if (MonoSingleton<UIHallManager>.GetInstance().hallScene.currentHallType == targetHallType && !MonoSingleton<UIHallManager>.GetInstance().hallScene.IsCameraActionPlaying())
            {
                CompleteHandler();
            }
        }
    }

    private void SlideCompleteHandler()
    {
        // Called once per swipe by the hall scene. With Param[1]=3, the first two calls reset the
        // slide control for another swipe and the third ends the phase.
        slideCount++;

        if (slideCount >= currentConf.Param[1])
        {
            MonoSingleton<UINewbieGuideManager>.GetInstance().slideHallControl.Complete();
            isComplete = true;
            ForceClear();
        }
        else
        {
            MonoSingleton<UINewbieGuideManager>.GetInstance().slideHallControl.Reset();
        }
    }

    /// <summary>
    /// This only unsubscribes and disables the control. Both callers call Complete on the slide
    /// control themselves beforehand.
    /// </summary>
    protected override void ForceClear()
    {
        MonoSingleton<UIHallManager>.GetInstance().hallScene.SlideCompleteEvent -= SlideCompleteHandler;
        MonoSingleton<UINewbieGuideManager>.GetInstance().slideHallControl.controlEnabled = false;
    }

    protected override bool IsDelegateShowBlackBackground()
    {
        return false;
    }
}
