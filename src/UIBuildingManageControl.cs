/*
 * Drives the family building management screen. On pre-initialization it subscribes to
 * FamilyMapManager's building-info event and requests that info, and each response refreshes every
 * non-totem building item from the manager's data. OnDispose removes the subscription so a
 * disposed control is no longer refreshed. It also supplies a static builder for the construction
 * confirmation text, which the upgrade panel uses for level-0 buildings.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Scripts.Common;

/// <summary>
/// 家族建筑管理界面
/// </summary>
public class UIBuildingManageControl : UIBaseControl
{
    // Serialize field
    public UIBuildingManageItem[] buildings;
    // 增加关闭按钮
    public UIEventListener closeBtn;
    public UIEventListener btnDetail;

    private FamilyMapManager familyMapManager;

    // Member field
    protected override void OnPreInitialize()
    {
        MonoSingleton<UIFamilyManager>.GetInstance().familyBuildingTopBarControl.controlEnabled = true;
        closeBtn.onClick = OnCloseBtnHandler;
        btnDetail.onClick = OnBtnDetailClick;
        // 注册事件监听函数
        familyMapManager = MonoSingleton<FamilyMapManager>.GetInstance();
        // The handler is attached before the request so the response reaches RefreshContent.
        familyMapManager.BuildInfoResEvent += RefreshContent;
        familyMapManager.RequestFamilyBuildBaseInfo();

        // IOS审核关闭图腾系统
        if(TdirManager.IsIOSCheckVersion && buildings.Length > 0 && 5 < buildings.Length)
        {
            UIBuildingManageItem item = buildings[5];
            if(null != item)
            {
                item.gameObject.SetActive(false);
            }
        }
    }

    protected override void OnDispose()
    {
        if (familyMapManager != null)
        {
            familyMapManager.BuildInfoResEvent -= RefreshContent;
        }
    }

    void OnNotOpen(GameObject go)
    {
    }

    void OnCloseBtnHandler(GameObject go)
    {
        MonoSingleton<UIFamilyManager>.GetInstance().CloseControl(UIFamilyManagerViewType.UIBuildingManageFrame);
        MonoSingleton<UIFamilyManager>.GetInstance().CloseControl(UIFamilyManagerViewType.UIBuildingBgFrame);
        MonoSingleton<UIFamilyManager>.GetInstance().SwitchMainControlEnable(true);
    }

    /// <summary>
    /// 刷新界面
    /// </summary>
    private void RefreshContent()
    {
        if (buildings != null && familyMapManager != null)
        {
            // 刷新领地 有领地
            for (int i = 0; i < buildings.Length; i++)
            {
                UIBuildingManageItem item = buildings[i];
                // Totem items are skipped and receive no building info here.
                if (item != null
                    && item.buildType != PkgCS.FAMILY_BUILD_TYPE_INDEX.TOTEM)
                {
                    FamilyBuildBaseInfo buildingInfo = familyMapManager.GetBuildingInfo(item.buildType);
                    item.RefreshContent(buildingInfo);
                }
            }
        }
    }

    /// <summary>
    /// Lists only the non-zero costs, comma-joined after the base text. Time is given in seconds
    /// and shown in whole hours by integer division, so power 100, time 5400 and money 0 yield the
    /// base text plus a power entry and a 1-hour entry. When every cost is zero, the separate
    /// no-cost string is returned instead.
    /// </summary>
    public static string GetConstructConfirmContent(uint power, uint time, uint money)
    {
        string content = Localization.instance.Get("FAMILY_CONSTRUCT_BUILDING");
        List<string> list = new List<string>();
        if (power > 0)
        {
            list.Add(Localization.instance.Get("FAMILY_COST_CONSTRUCTION_POWER", power));
        }
        if (time > 0)
        {
            list.Add(Localization.instance.Get("FAMILY_COST_TIME", time/3600));
        }
        if (money > 0)
        {
            list.Add(Localization.instance.Get("FAMILY_COST_MONEY", money));
        }
        if(list.Count == 0)
        {
            return Localization.instance.Get("FAMILY_CONSTRUCT_BUILDING_NO_COST");
        }
        content += string.Join(",", list.ToArray());
        return content;
    }

    void OnBtnDetailClick(GameObject go)
    {
        MonoSingleton<UICommonManager>.GetInstance().commonRuleControl.Show(Localization.instance.Get("FAMILY_BUILDING_MANAGE_DETAIL"), 60);
    }
}
