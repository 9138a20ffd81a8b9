/*
 * Drives the family creation wizard, whose panels are description, cost, name, friend and sign,
 * with ChangePanelType showing one at a time. OnPreInitialize wires each panel's callbacks so next
 * moves from description to cost, name and friend. Next on the friend panel calls
 * FamilyManager.CreateFamily with the stored name, the sign way and the friend selection held by
 * FamilyManager. Back leaves for the hall's family view.
 */
using UnityEngine;
using PkgCS;
using Assets.Scripts.Common;

/// <summary>
/// 创建工会的控制类
/// </summary>
public class UIFamilyCreateControl : UIBaseControl
{
    /// <summary>
    /// 创建工会的描述界面
    /// </summary>
    public UIFamilyCreateDesPanel mFamilyCreateDesPanel;

    /// <summary>
    /// 创建工会的名字界面
    /// </summary>
    public UIFamilyCreateNamePanel mFamilyCreateNamePanel;

    /// <summary>
    /// 选择创建工会花费的界面
    /// </summary>
    public UIFamilyCreateCostPanel mFamilyCreateCostPanel;

    /// <summary>
    /// 和会长签订入会需求的界面
    /// </summary>
    public UIFamilyCreateFriendPanel mFamilyCreateFriendPanel;

    /// <summary>
    /// 入会签名设置
    /// </summary>
    public UIFamilyCreateSignPanel mFamilyCreateSignPanel;  

    public UIEventListener backButton;

    /// <summary>
    /// 工会名字
    /// </summary>
    private string mFamilyName = string.Empty;

    /// <summary>
    /// 创建工会花费类型
    /// </summary>
    private FAMILY_SIGN_WAY mSignWay;

    protected override void OnPreInitialize()
    {
        backButton.onClick = BackClickHandler; 
        // The description panel is shown before the null check below, so the wizard opens there
        // even when callbacks are not wired.
        ChangePanelType(FamilyCreatePanelType.Des);

        // If any panel reference is missing, no callbacks are wired at all and next or prev
        // buttons do nothing.
        if (mFamilyCreateDesPanel != null && mFamilyCreateNamePanel != null && mFamilyCreateFriendPanel != null && mFamilyCreateCostPanel != null && mFamilyCreateSignPanel != null)
        {
            mFamilyCreateDesPanel.onNextClick = DesNext;

            // Prev buttons hand a FamilyCreatePanelType to ChangePanelType, so each panel decides
            // where back leads.
            mFamilyCreateCostPanel.onPrevBtnClick = ChangePanelType; 
            mFamilyCreateCostPanel.onNextClick = CostNext;

            mFamilyCreateNamePanel.onPrevBtnClick = ChangePanelType;
            mFamilyCreateNamePanel.onNextClick = NameNext;

            mFamilyCreateSignPanel.onPrevBtnClick = ChangePanelType;
            mFamilyCreateSignPanel.onNextClick = SignNext;
            
            mFamilyCreateFriendPanel.onPrevBtnClick = ChangePanelType;
            mFamilyCreateFriendPanel.onNextClick = ConfirmCreateFamily;
        }

        // The friend-load status goes back to NoClick each time this control pre-initializes.
        FamilyManager.GetInstance().loadFriendState = FamilyManager.FamilyLoadFriendStatus.NoClick;
    }

    /// <summary>
    /// 切换创建工会面板类型（包括花费和角色选择）
    /// </summary>
    /// <param name="type"></param>
    public void ChangePanelType(FamilyCreatePanelType type)
    {
        // Activates the panel matching type and deactivates the others. It does nothing if any of
        // these four references is null.
        if (mFamilyCreateNamePanel != null && mFamilyCreateFriendPanel != null && mFamilyCreateCostPanel != null && mFamilyCreateSignPanel != null)
        {
            mFamilyCreateDesPanel.gameObject.SetActive(type == FamilyCreatePanelType.Des);
            mFamilyCreateNamePanel.gameObject.SetActive(type == FamilyCreatePanelType.Name);
            mFamilyCreateCostPanel.gameObject.SetActive(type == FamilyCreatePanelType.Cost);
            mFamilyCreateFriendPanel.gameObject.SetActive(type == FamilyCreatePanelType.Friend);
            mFamilyCreateSignPanel.gameObject.SetActive(type == FamilyCreatePanelType.Sign);
        }
    }

    /// <summary>
    /// 进入购买创建工会界面
    /// </summary>
    private void DesNext()
    {
        ChangePanelType(FamilyCreatePanelType.Cost);
    }

    /// <summary>
    /// 进入工会命名界面
    /// </summary>
    private void CostNext()
    {
        ChangePanelType(FamilyCreatePanelType.Name);
    }

    /// <summary>
    /// 命名后进好友选择界面
    /// </summary>
    /// <param name="name">工会名字</param>
    private void NameNext(string name)
    {
        // The name is held until ConfirmCreateFamily sends it.
        mFamilyName = name;
        ChangePanelType(FamilyCreatePanelType.Friend);

        //进入界面，请求所有好友（等）
        Assets.Scripts.Common.Singleton<FamilyManager>.GetInstance().RequestAllFriendList();
    }

    /// <summary>
    /// 进好友选择页面
    /// </summary>
    /// <param name="signWay"></param>
    private void SignNext(FAMILY_SIGN_WAY signWay)
    {
        // mSignWay keeps its default enum value unless SignNext runs before confirming.
        mSignWay = signWay;
        ChangePanelType(FamilyCreatePanelType.Friend);
    }
    
    /// <summary>
    /// 创建工会
    /// </summary>
    private void ConfirmCreateFamily()
    {
        // The friend selection is read from FamilyManager at the moment of confirming, not from
        // this control.
        Assets.Scripts.Common.Singleton<FamilyManager>.GetInstance().CreateFamily(mFamilyName, mSignWay, Assets.Scripts.Common.Singleton<FamilyManager>.GetInstance().mSelectFamilyFriendList);
    }

    /// <summary>
    /// 返回
    /// </summary>
    /// <param name="go"></param>
    private void BackClickHandler(GameObject go)
    {
        // This control is hidden before the hall switches views.
        controlEnabled = false;
        MonoSingleton<UIHallManager>.GetInstance().ChangeViewType(UIHallManager.ViewType.Family);
    }
}
