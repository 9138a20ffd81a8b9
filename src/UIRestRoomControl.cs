/*
 * Shows building info for buildType. RefreshContent fetches the info from FamilyMapManager and
 * passes it to whichever of the two panels is assigned. The BuildInfoResEvent subscription follows
 * the enabled state, so updates arrive only while the screen is active.
 */
using UnityEngine;
using Assets.Scripts.Common;
using PkgCS;
using PkgData;

/// <summary>
/// 功能：静室界面
/// </summary>
public class UIRestRoomControl : UIBaseControl
{
    public UIEventListener closeBtn;

    public UIFamilyBuildingRestRoomInfo buildBaseInfoPanel;

    public UIFamilyBedRoom bedRoom;

    /// <summary>
    ///   当前建筑类型
    /// </summary>
    public FAMILY_BUILD_TYPE_INDEX buildType;

    private FamilyMapManager familyMapManager;

    private FamilyBuildBaseInfo buildBaseInfo;

    /// <summary>
    ///   预初始化
    /// </summary>
    protected override void OnPreInitialize()
    {
        closeBtn.onClick = OnCloseBtnHandler;

        // RefreshContent uses familyMapManager, which is set in OnEnable, so OnEnable must have
        // run before this call.
        RefreshContent();
    }

    private void OnEnable()
    {
        familyMapManager = MonoSingleton<FamilyMapManager>.GetInstance();
        familyMapManager.BuildInfoResEvent += RefreshContent;
    }

    private void OnDisable()
    {
        // The null check covers a disable before OnEnable has ever set the manager.
        if (familyMapManager != null)
        {
            familyMapManager.BuildInfoResEvent -= RefreshContent;

           
        }
    }

    private void RefreshContent()
    {
        buildBaseInfo = familyMapManager.GetBuildingInfo(buildType);
        if (buildBaseInfoPanel != null)
        {
            buildBaseInfoPanel.RefreshContent(buildBaseInfo);
        }
        if (bedRoom != null)
        {
            bedRoom.RefreshContent(buildBaseInfo);
        }
    }

    private void OnCloseBtnHandler(GameObject go)
    {
        MonoSingleton<UIFamilyManager>.GetInstance().CloseControl(UIFamilyManagerViewType.FAMILY_RESTROOM);
    }
}
