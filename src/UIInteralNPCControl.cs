/*
 * Controls the family NPC panel, which has a talk view and a function view. The function view
 * holds buttons for family info, building (upgrading the family), disbanding, volunteering for
 * leader, rejecting or viewing leader volunteers, and a detail rule popup. OnPreInitialize wires
 * the fixed buttons, sets the rights-based buttons and loads the NPC head texture. OnEnable
 * subscribes to FamilyManager events and sets the building button's sprite and collider from
 * whether the family is at top level; OnDisable unsubscribes. Volunteer info requested from the
 * server comes back through GetZijianInfoEvent and opens rejectLeaderBox with the current
 * bNormalMember flag.
 */
using System;
using Assets.Scripts.Common;
using UnityEngine;
using PkgCS;

/// <summary>
/// 帮派场景npc的操作面板。
/// 成员点击后弹出，有对npc的每个具体操作按钮（帮派信息、自荐族长、关闭按钮、建设按钮等）。
/// 首先要弹出这个面板，然后弹出自荐族长、关闭按钮、建设按钮等。
/// </summary>
public class UIInteralNPCControl : UIBaseControl
{
    public GameObject baseControlGo;

    /// <summary>
    /// 帮派信息按钮。
    /// </summary>
    public UIEventListener interInfo;

    /// <summary>
    /// 建设帮派按钮。
    /// </summary>
    public UIEventListener building;

    /// <summary>
    /// 解散帮派按钮。
    /// </summary>
    public UIEventListener dismissFamily;

    /// <summary>
    /// 自荐帮派按钮
    /// </summary>
    public UIEventListener wantBeLeader;

    /// <summary>
    /// 族长拒绝自荐按钮
    /// </summary>
    public UIEventListener RejectLeaderVolunteer;

    /// <summary>
    /// 普通成员观看自荐情况按钮
    /// </summary>
    public UIEventListener watchWantBeLeader;

    /// <summary>
    /// 关闭按钮。
    /// </summary>
    public UIEventListener closeBtn;

    /// <summary>
    /// 详细面板按键
    /// </summary>
    public UIEventListener btnDetail;

    /// <summary>
    /// 族长自荐信息弹窗
    /// </summary>
    public RejectLeaderMessageBox rejectLeaderBox;

    /// <summary>
    /// 自荐成为族长窗口
    /// </summary>
    public WantBeLeaderMessageBox wantBeLeaderBox;

    /// <summary>
    /// 普通成员解散帮派提示窗口
    /// </summary>
    public DismissMessageBox dismissBox;

    public UITexture npcTexture;

    /// <summary>
    /// Cast to uint and used to fetch the NPC head texture in OnPreInitialize.
    /// </summary>
    public int id;

    public UIEventListener switchTalkState;

    public GameObject talkPanel;

    public GameObject funcpanel;

    // 自动排序
    public UIGridExtended btnGrid;

    FamilyManager familyManager;
    FamilyMapManager familyMapManager;

    /// <summary>
    /// Set in SetBtnEnableBaseOnRight and passed to rejectLeaderBox.Refresh; it is true when the
    /// watch button is the one shown.
    /// </summary>
    private bool bNormalMember = true;

    protected override void OnPreInitialize()
    {
        closeBtn.onClick = OnCloseBtnHandler;
        interInfo.onClick = OnInterInfo;
        building.onClick = OnBuilding;
        switchTalkState.onClick = OnSwitchTalkState;
        btnDetail.onClick = OnBtnDetailClick;
        
        // SetBtnEnableBaseOnRight does nothing while familyManager is still unassigned; it runs
        // again whenever FamilyBelongInfoResEvent fires after OnEnable subscribes it.
        SetBtnEnableBaseOnRight();

        if (npcTexture != null)
        {
            npcTexture.mainTexture = MonoSingleton<UIResourcesPool>.GetInstance().GetCutSceneHeadTexture((uint)id);
        }

        // When TdirManager.IsIOSCheckVersion is set, the family info button is hidden.
        if (TdirManager.IsIOSCheckVersion && interInfo != null && interInfo.gameObject != null)
        {
            interInfo.gameObject.SetActive(false);
        }
    }

    void OnEnable()
    {
        familyManager = Singleton<FamilyManager>.GetInstance();
        if (familyManager != null)
        {
            familyManager.GetZijianInfoEvent += HandleZijianInfo;
            familyManager.FamilyBelongInfoResEvent += SetBtnEnableBaseOnRight;
        }

        familyMapManager = MonoSingleton<FamilyMapManager>.GetInstance();

        var info = Singleton<FamilyManager>.GetInstance().myfamilyBriefInfo;
        if (info != null)
        {
            var uiButtonColor = building.GetComponent<UIButtonColor>();
            var boxCollider = building.GetComponent<BoxCollider>();
            UISprite sprite = null;
            if (uiButtonColor != null && uiButtonColor.tweenTarget != null)
            {
                sprite = uiButtonColor.tweenTarget.GetComponent<UISprite>();
            }

            // At top family level the building button's collider is turned off so it can't be
            // clicked and its sprite changes. Otherwise both are restored, because the same panel
            // can be enabled again after the family level changes.
            if (Singleton<FamilyConstDataManager>.GetInstance().IsTopLevel(info.familyLevel))
            {
                if (boxCollider != null)
                    boxCollider.enabled = false;
                if (sprite != null)
                    sprite.spriteName = "Button_Info04"; //满级帮派建设
            }
            else
            {
                if (boxCollider != null)
                    boxCollider.enabled = true;
                if (sprite != null)
                    sprite.spriteName = "Button_Info01"; //帮派建设
            }
        }
    }

    void OnDisable()
    {
        if (familyManager != null)
        {
            familyManager.GetZijianInfoEvent -= HandleZijianInfo;
            familyManager.FamilyBelongInfoResEvent -= SetBtnEnableBaseOnRight;
        }
    }

    void SetBtnEnableBaseOnRight()
    {
        if (familyManager != null)
        {
            // Each call hands one rights-controlled button and its click handler to FamilyManager;
            // the visibility the three calls leave is read below.
            familyManager.SetRightBtn(FamilyRightType.EMFamilyAction_WantBeLeader, wantBeLeader, OnWantBeLeader, false);
            familyManager.SetRightBtn(FamilyRightType.EMFamilyAction_RejectLeaderVolunteer, RejectLeaderVolunteer, OnRejectLeaderVolunteer, false);
            familyManager.SetRightBtn(FamilyRightType.EMFamilyAction_Disband, dismissFamily, OnDismissFamily, false);

            // For example, a player who ends up with neither the volunteer button nor the reject
            // button gets bNormalMember true and the watch button. If either button is active, the
            // watch button is hidden.
            if (!wantBeLeader.gameObject.activeSelf && !RejectLeaderVolunteer.gameObject.activeSelf)
            {
                bNormalMember = true;
                watchWantBeLeader.gameObject.SetActive(true);
                watchWantBeLeader.onClick = OnWatchWantBeLeader;
            }
            else
            {
                bNormalMember = false;
                watchWantBeLeader.gameObject.SetActive(false);
            }

            if (btnGrid != null)
            {
                // Re-lays out the grid after buttons were shown or hidden so the visible ones sit
                // together.
                btnGrid.Reposition();
            }
        }
    }

    protected override void OnDispose()
    {
        bNormalMember = false;
    }



    /// <summary>
    /// On repeated initialization the panel reopens in the talk view with the detail button and
    /// function panel hidden; ResetShowState and OnSwitchTalkState switch to the function view.
    /// </summary>
    protected override void OnIntializeRepeat()
    {
        talkPanel.SetActive(true);
        btnDetail.gameObject.SetActive(false);
        funcpanel.SetActive(false);
    }

    public void ResetShowState()
    {
        talkPanel.SetActive(false);
        btnDetail.gameObject.SetActive(true);
        funcpanel.SetActive(true);
    }

    #region 按钮事件
    void OnCloseBtnHandler(GameObject go)
    {
        MonoSingleton<UIFamilyManager>.GetInstance().CloseControl(UIFamilyManagerViewType.Npc);
    }

    void OnInterInfo(GameObject go)
    {
        MonoSingleton<UICommonManager>.GetInstance().bubbleTipsControl.
            ShowTips(Localization.instance.Get("TASK_SYSTEM_NOT_OPEN"));
    }

    void OnBuilding(GameObject go)
    {
        var info = Singleton<FamilyManager>.GetInstance().myfamilyBriefInfo;
        if (info == null) return;

        var curLvl = info.familyLevel;
        // Costs come from the next level's data; for example, a level 3 family sees the power and
        // money costs of level 4. If there is no data for the next level, no dialog is shown.
        var levelData = Singleton<FamilyConstDataManager>.GetInstance().GetLevelData(curLvl + 1);

        if (levelData != null)
        {
            string message = Localization.instance.Get("FAMILY_UPGRADE_NOTE", levelData.dwPowerCost, levelData.dwMoneyCost);
            MonoSingleton<UICommonManager>.GetInstance().messageBoxControl.ShowMessage(message, UIMessageBox.Type.OKCancel, OkUpgrade);
        }
    }

    /// <summary>
    /// Rereads the level when OK is pressed and checks family money and construction power against
    /// the next level's costs before requesting the upgrade to level + 1.
    /// </summary>
    void OkUpgrade(UIMessageBox mb)
    {
        uint intCunrlvl = Singleton<FamilyManager>.GetInstance().myfamilyBriefInfo.familyLevel;
        var levelData = Singleton<FamilyConstDataManager>.GetInstance().GetLevelData(intCunrlvl + 1);
        if (levelData != null && Singleton<FamilyManager>.GetInstance().CheckFamilyMoney(levelData.dwMoneyCost) && Singleton<FamilyManager>.GetInstance().CheckConstructPower(levelData.dwPowerCost))
        {
            Singleton<FamilyManager>.GetInstance().RequestUpgradeFamily(intCunrlvl + 1);
        }
    }

    /// <summary>
    /// 族长解散帮会
    /// </summary>
    /// <param name="go"></param>
    void OnDismissFamily(GameObject go)
    {
        dismissBox.gameObject.SetActive(true);
        dismissBox.Refresh();
    }

    void OnWantBeLeader(GameObject go)
    {
        wantBeLeaderBox.gameObject.SetActive(true);
    }

    void OnRejectLeaderVolunteer(GameObject go)
    {
        // The reject and watch buttons send the same request; the reply arrives through
        // HandleZijianInfo.
        Singleton<FamilyManager>.GetInstance().RequestZijianInfo();
    }

    void OnSwitchTalkState(GameObject go)
    {
        talkPanel.SetActive(false);
        btnDetail.gameObject.SetActive(true);
        funcpanel.SetActive(true);
    }

    void OnWatchWantBeLeader(GameObject go)
    {
        Singleton<FamilyManager>.GetInstance().RequestZijianInfo();
    }

    void ConfirmHandle(UIMessageBox mb)
    {

    }
    /// <summary>
    /// Opens rejectLeaderBox with the received info and ConfirmRject as its confirm action.
    /// </summary>
    void HandleZijianInfo(FamilyZijianInfo info)
    {
        rejectLeaderBox.gameObject.SetActive(true);
        rejectLeaderBox.Refresh(info, ConfirmRject, bNormalMember);
    }
    /// <summary>
    /// Confirm action passed to rejectLeaderBox; it sends the reject-volunteer request.
    /// </summary>
    void ConfirmRject()
    {
        Singleton<FamilyManager>.GetInstance().RequestRejectZijian();
    }
    #endregion

    /// <summary>
    /// 点击帮派详情按钮
    /// </summary>
    void OnBtnDetailClick(GameObject go)
    {
        MonoSingleton<UICommonManager>.GetInstance().commonRuleControl.Show(Localization.instance.Get("FAMILY_NPC_INTERAL_DETAIL"), 60);
    }
}
