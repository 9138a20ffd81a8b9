/*
 * Guide step that targets a scene object, the portal under DungeonMgr's logicContent, rather than
 * a UI widget. It also overrides the click so that one configuration finishes the guide and starts
 * the world boss newbie dungeon.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class NewbieGuideClickWorldBossDoorScript : NewbieGuideBaseScript
{
    protected override void Initialize()
    {
        // If any node on this child path is missing, FindChild yields null, go stays null, and
        // Error is reported.
        Transform parent = MonoSingleton<DungeonMgr>.GetInstance().logicContent.transform.FindChild("NPC/Create_01_box/followscale/startbattle");
        GameObject go = null;
        if (null != parent)
        {
            go = parent.gameObject;
        }

        if (null != go)
        {
            SetClickRegion(go);
            AddHighLightGameObject(go, false);
            base.Initialize();
        }
        else
        {
            Error("NewbieGuideClickWorldBossDoorScript初始化失败，找不到传送门");
        }
    }

    /// <summary>
    /// When Param[0] is 0, the step completes first and WorldBossManager.StartNewbieDungeon is
    /// called second. Any other value falls through to the base click handling.
    /// </summary>
    protected override void ClickHandler(GameObject go)
    {
        if (this.currentConf.Param[0] == 0)
        {
            CompleteHandler();
            MonoSingleton<WorldBoss.WorldBossManager>.GetInstance().StartNewbieDungeon();
        }
        else
        {
            base.ClickHandler(go);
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

    /// <summary>
    /// Returns false to the screen-lock query, unlike the other delegation overrides here, which
    /// return true.
    /// </summary>
    protected override bool IsDelegateScreenLock()
    {
        return false;
    }
}
