/*
 * Guide step on the teammate upgrade screen. It finds one row of the material list, then passes
 * that row to SetClickRegion and AddHighLightGameObject before the base initialization runs.
 */
using UnityEngine;
using Assets.Scripts.Common;

///// <summary>
///// 在武魂升级界面上,点击材料列表子项
///// Param[0]:材料武魂ID
///// </summary>
public class NewbieGuideClickTeammateUpgradeListItemScript : NewbieGuideBaseScript
{
    protected override void Initialize()
    {
        // Param[0] is cast to uint and used as the material teammate ID for the lookup. If no row
        // matches, the null result leads to Error instead of base.Initialize.
        GameObject itemGo = MonoSingleton<UIHallManager>.GetInstance().teammateNewUpgradeControl.GetNewbieGuideMaterialListItem(
            (uint)this.currentConf.Param[0]);

        if (null != itemGo)
        {
            SetClickRegion(itemGo);
            AddHighLightGameObject(itemGo, true);
            base.Initialize();
        }
        else
        {
            Error("NewbieGuideClickTeammateUpgradeListItemScript初始化失败，找不到道具");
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
