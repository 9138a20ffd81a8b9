/*
 * Runs the three-step gift flow by showing one child panel at a time: range, then picked members
 * if the range is selected, then confirmation. It wires the panels' next and previous callbacks to
 * its own handlers and keeps the gift data and chosen range between steps. After a send or a back
 * press it closes itself through UIFamilyManager. isBackSelect tells the range panel whether this
 * is a fresh start or a return.
 */
using Assets.Scripts.Common;
using PkgCS;
using UnityEngine;

public class UIFamilyGiftSelectMemberControl : UIBaseControl
{
    #region 脚本工具生成的代码

    /// <summary>
    /// 打开发包选择员可见界面
    /// </summary>
    public UIFamilyGiftRangePanel mFamilyGiftRangePanel;

    /// <summary>
    /// 指定发包对象界面
    /// </summary>
    public UIFamilyGiftMembersPanel mFamilyGiftMembersPanel;

    /// <summary>
    /// 发包界面
    /// </summary>
    public UIFamilyGiftComfirmPanel mFamilyGiftComfirmPanel;
    
    public UIEventListener backButton;
    #endregion

    /// <summary>
    /// Range chosen on the first step; ConfirmPre uses it to decide which step comes before
    /// confirmation.
    /// </summary>
    private FamilyGiftRangeType mRange;
    private PkgCS.CSFamilyRedPacketData configData;
    private int selectCount;
    /// <summary>
    /// False only for the first range display after RefreshContent and true afterwards, so
    /// returning to the range step keeps the earlier choice.
    /// </summary>
    private bool isBackSelect;

    protected override void OnPreInitialize()
    {
        backButton.onClick = BackClickHandler;
        if (mFamilyGiftComfirmPanel != null && mFamilyGiftMembersPanel != null && mFamilyGiftRangePanel != null)
        {
            mFamilyGiftRangePanel.onNextClick = RangeNext;
            mFamilyGiftMembersPanel.onNextClick = ConfirmNext;
            mFamilyGiftMembersPanel.onPrevBtnClick = ChangePanelType;
            mFamilyGiftComfirmPanel.onNextClick = ConfirmSend;
            mFamilyGiftComfirmPanel.onPrevBtnClick = ConfirmPre;
        }
    }

    /// <summary>
    /// Entry point for each new gift: stores the data and starts at the range step.
    /// </summary>
    public void RefreshContent(PkgCS.CSFamilyRedPacketData data)
    {
        configData = data;
        isBackSelect = false;
        ChangePanelType(FamilyGiftPanelType.Range);
    }

    /// <summary>
    /// Hides every panel, then shows the requested one; it does nothing if any panel is missing.
    /// The confirm panel is not refreshed here, so callers refresh it after switching.
    /// </summary>
    public void ChangePanelType(FamilyGiftPanelType type)
    {
        if (mFamilyGiftComfirmPanel != null && mFamilyGiftMembersPanel != null && mFamilyGiftRangePanel != null)
        {
            mFamilyGiftRangePanel.gameObject.SetActive(false);
            mFamilyGiftMembersPanel.gameObject.SetActive(false);
            mFamilyGiftComfirmPanel.gameObject.SetActive(false);
        }
        else
        {
            return;
        }

        switch (type)
        {
            case FamilyGiftPanelType.Range:
                mFamilyGiftRangePanel.gameObject.SetActive(true);
                mFamilyGiftRangePanel.RefreshContent(configData, isBackSelect);
                isBackSelect= true;
                break;
            case FamilyGiftPanelType.Members:
                mFamilyGiftMembersPanel.gameObject.SetActive(true);
                mFamilyGiftMembersPanel.RefreshContent(configData);
                break;
            case FamilyGiftPanelType.Confirm:
                mFamilyGiftComfirmPanel.gameObject.SetActive(true);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// The selected range goes to member picking; all members skips straight to confirmation with
    /// the all flag set.
    /// </summary>
    private void RangeNext(FamilyGiftRangeType range)
    {
        mRange = range;

        if (mRange == FamilyGiftRangeType.selected)
        {
            ChangePanelType(FamilyGiftPanelType.Members);
        }
        else
        {
            ChangePanelType(FamilyGiftPanelType.Confirm);
            mFamilyGiftComfirmPanel.RefreshContent(configData,true);
        }
    }

    /// <summary>
    /// Reached from the member panel, so the confirm panel is filled for picked members.
    /// </summary>
    private void ConfirmNext()
    {
        ChangePanelType(FamilyGiftPanelType.Confirm);
        mFamilyGiftComfirmPanel.RefreshContent(configData, false);
    }

    /// <summary>
    /// Goes back to whichever step led to confirmation.
    /// </summary>
    private void ConfirmPre()
    {
        if (mRange == FamilyGiftRangeType.selected)
        {
            ChangePanelType(FamilyGiftPanelType.Members);
        }
        else
        {
            ChangePanelType(FamilyGiftPanelType.Range);
        }
    }


    /// <summary>
    /// Called by the confirm panel after its diamond check passes and before it sends the request.
    /// </summary>
    private void ConfirmSend()
    {
        MonoSingleton<UIFamilyManager>.GetInstance().CloseControl(UIFamilyManagerViewType.GiftServerPackFrmPanel);
    }

    private void BackClickHandler(GameObject go)
    {
        MonoSingleton<UIFamilyManager>.GetInstance().CloseControl(UIFamilyManagerViewType.GiftServerPackFrmPanel);
    }
}
