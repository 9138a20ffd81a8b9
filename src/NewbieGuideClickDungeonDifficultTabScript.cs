/*
 * Points the guide at a dungeon tab bar item whose key comes from Param[0] cast to uint. The item
 * becomes click region and highlight before base.Initialize, and a null item leads to Error. Both
 * base-class queries answer true.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class NewbieGuideClickDungeonDifficultTabScript : NewbieGuideBaseScript
{
    protected override void Initialize()
    {
        GameObject go = MonoSingleton<UIHallManager>.GetInstance().dungeonControl.GetNewbieGuideTabbarItem((uint)currentConf.Param[0]);

        if (null != go)
        {
            SetClickRegion(go);
            AddHighLightGameObject(go, true);
            base.Initialize();
        }
        else
        {
            Error("NewbieGuideClickDungeonDifficultTabScript初始化失败，找不到切页按钮");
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
