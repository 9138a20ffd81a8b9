/*
 * Gives the tutorial lazy access to its seven overlay controls. Each public getter checks its
 * backing field and, only while that field is null, passes it by ref to RegisterControl with a
 * path under PrefabFolder, then returns the field. The three slide getters share one control type
 * but each has its own field and prefab. SetRootEnable switches this manager's whole GameObject on
 * or off.
 */
using Assets.Scripts.Common;
using UnityEngine;

/// <summary>
/// The tutorial's UI, over every screen: the slide hints (world map, hall, battle camera), the
/// special tip, the screen lock, the modal layer and the cut scenes. Each control is loaded from
/// its prefab the first time it is asked for.
/// </summary>
public class UINewbieGuideManager : UIManager<UINewbieGuideManager>
{
    /// <summary>
    /// Every prefab path is this folder plus the control's prefab name, e.g.
    /// "UIPrefabs/NewbieGuide/UINewbieGuideModalControl".
    /// </summary>
    private const string PrefabFolder = "UIPrefabs/NewbieGuide/";

    /// <summary>
    /// These fields are public, so a control already assigned to one skips the prefab registration
    /// in its getter.
    /// </summary>
    public UINewbieGuideSlideControl mSlideWorldMapControl;
    public UINewbieGuideSlideControl mSlideHallControl;
    public UINewbieGuideSlideControl mSlideBattleCameraControl;
    public UINewbieGuideSpecialTipControl mSpecialTipControl;
    public UIScreenLockControl mScreenLockControl;
    public UINewbieGuideModalControl mModalControl;
    public UINewbieGuideCutSceneControl mCutSceneControl;

    public UINewbieGuideSlideControl slideWorldMapControl
    {
        get
        {
            if (mSlideWorldMapControl == null)
            {
                // The field goes by ref, so whatever RegisterControl stores in it is what this
                // call and every later call returns; the null check means registration happens
                // only while the field is empty.
                RegisterControl(ref mSlideWorldMapControl, PrefabFolder + "UINewbieGuideSlideWorldMapControl");
            }
            return mSlideWorldMapControl;
        }
    }

    public UINewbieGuideSlideControl slideHallControl
    {
        get
        {
            if (mSlideHallControl == null)
            {
                RegisterControl(ref mSlideHallControl, PrefabFolder + "UINewbieGuideSlideHallControl");
            }
            return mSlideHallControl;
        }
    }

    public UINewbieGuideSlideControl slideBattleCameraControl
    {
        get
        {
            if (mSlideBattleCameraControl == null)
            {
                RegisterControl(ref mSlideBattleCameraControl, PrefabFolder + "UINewbieGuideSlideBattleCameraControl");
            }
            return mSlideBattleCameraControl;
        }
    }

    public UINewbieGuideSpecialTipControl specialTipControl
    {
        get
        {
            if (mSpecialTipControl == null)
            {
                RegisterControl(ref mSpecialTipControl, PrefabFolder + "UINewbieGuideSpecialTipControl");
            }
            return mSpecialTipControl;
        }
    }

    public UIScreenLockControl screenLockControl
    {
        get
        {
            if (mScreenLockControl == null)
            {
                // This is the guide's own lock prefab, a separate control from UICommonManager's
                // screenLockControl, which the lottery uses while it waits on the network.
                RegisterControl(ref mScreenLockControl, PrefabFolder + "UINewbieGuideScreenLockControl");
            }
            return mScreenLockControl;
        }
    }

    public UINewbieGuideModalControl modalControl
    {
        get
        {
            if (mModalControl == null)
            {
                RegisterControl(ref mModalControl, PrefabFolder + "UINewbieGuideModalControl");
            }
            return mModalControl;
        }
    }

    public UINewbieGuideCutSceneControl cutSceneControl
    {
        get
        {
            if (mCutSceneControl == null)
            {
                RegisterControl(ref mCutSceneControl, PrefabFolder + "UINewbieGuideCutSceneControl");
            }
            return mCutSceneControl;
        }
    }

    /// <summary>Shows or hides the whole guide UI, keeping each control's state.</summary>
    public void SetRootEnable(bool enable)
    {
        // The getters above never read this flag, so asking for a control while the root is hidden
        // still registers it.
        gameObject.SetActive(enable);
    }
}
