using UnityEngine;
using Assets.Scripts.Common;

public class CommonNPCTalk : UIBaseControl
{
    /// <summary>
    /// npc说话
    /// </summary>
    public UILabel labelNPCTalk;

    /// <summary>
    /// npc的头像
    /// </summary>
    public UITexture texNPCTalk;

    /// <summary>
    /// npc名称
    /// </summary>
    public UILabel labelNPCName;

    /// <summary>
    /// 这个界面点击去向哪个界面
    /// </summary>
    public UIEventListener clickBtn;

    /// <summary>
    /// 点击npc的事件（如果有）
    /// </summary>
    public event CommonVoidEvent commonVoidEvent;

    CommonVoidEvent mClickEvent;

    /// <summary>
    /// 关闭界面
    /// </summary>
    public UIEventListener closeNpc;
    void Start()
    {
        clickBtn.onClick = OnClickNPC;
        closeNpc.onClick = OnCloseNPC;
    }

    public void Refresh(string name, string talk, uint id, CommonVoidEvent clickEvent)
    {
        // The callback is stored so the same delegate can be removed on close.
        commonVoidEvent -= mClickEvent;
        mClickEvent = clickEvent;
        labelNPCName.text = name;
        labelNPCTalk.text = talk;
        texNPCTalk.mainTexture = MonoSingleton<UIResourcesPool>.GetInstance().GetCutSceneHeadTexture(id);
        // Each Refresh replaces the earlier callback, so only the latest stays subscribed until the
        // dialog closes or is clicked.
        commonVoidEvent += mClickEvent;
    }

    public void OnClickNPC(GameObject go)
    {
        // The callback runs before the dialog closes, and it is unsubscribed after closing so it
        // fires once per Refresh.
        if (commonVoidEvent != null)
        { 
            commonVoidEvent();
        }

        //关闭本界面
        controlEnabled = false;
        if (commonVoidEvent != null)
        {
            commonVoidEvent -= mClickEvent;
        }
    }

    /// <summary>
    /// 关闭NPC界面时行为
    /// </summary>
    /// <param name="go"></param>
    public void OnCloseNPC(GameObject go)
    {
        controlEnabled = false;
        // The family main controls are turned back on only when closing on the family map.
        if (Boot.GetInstance().RootStateMachine.TopState() is FamilyMapState)
        {
            MonoSingleton<UIFamilyManager>.GetInstance().SwitchMainControlEnable(true);
        }

        if (commonVoidEvent != null)
        {
            commonVoidEvent -= mClickEvent;
        }
    }

    /// <summary>
    /// Unity does not call a method named Destroy on its own; it runs only when called directly.
    /// </summary>
    void Destroy()
    {
        if (commonVoidEvent != null)
        {
            commonVoidEvent -= mClickEvent;
        }
    }
}
