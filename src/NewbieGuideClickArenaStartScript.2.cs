/*
 * Guide step that highlights the arena player info start button and sets it as the click region.
 * Param[0] decides whether the click goes through base handling or sends the arena battle entry
 * request directly.
 */
using UnityEngine;

public class NewbieGuideClickArenaStartScript : NewbieGuideBaseScript
{
    public NewbieGuideClickArenaStartScript()
    {
    }

    protected override void Initialize()
    {
        GameObject newbieGuideStartGameObject = Assets.Scripts.Common.MonoSingleton<UIHallManager>.GetInstance().arenaPlayerInfoControl.GetNewbieGuideStartGameObject();
        if (null != newbieGuideStartGameObject)
        {
            base.SetClickRegion(newbieGuideStartGameObject);
            base.AddHighLightGameObject(newbieGuideStartGameObject, true);
            base.Initialize();
        }
        else
        {
            base.Error("NewbieGuideClickArenaStartScript初始化失败，找不到开始按钮");
        }
    }

    protected override void ClickHandler(GameObject go)
    {
        // When Param[0] is 0 the base click handling is kept; any other value bypasses it.
        if (((int) base.currentConf.Param[0]) == 0)
        {
            base.ClickHandler(go);
        }
        else
        {
            // The request is sent with the arguments true and false before CompleteHandler runs,
            // so it goes out even though base click handling is skipped.
            Assets.Scripts.Common.Singleton<ArenaMgrHolder>.GetInstance().GetCurInst().RequsetEnterArenaBattle(true, false);
            base.CompleteHandler();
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
