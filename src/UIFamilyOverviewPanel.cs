/*
 * Displays a family's summary from the manager's brief info and opens a shared input box to edit
 * the notice or the manifesto. Awake hands the two edit buttons and their handlers to the
 * manager's rights check. When the iOS check flag is set, it also hides the QQ group button.
 * RefreshContent is not subscribed to any event here, so the family data is shown only when
 * something else calls it.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class UIFamilyOverviewPanel : MonoBehaviour {

    public UILabel familyName;
    public UILabel familyLeaderName;
    public UILabel level;
    public UILabel money;
    public UILabel maintenanceCost;
    public UILabel member;
    public UILabel fightValue;
    public UILabel mainifesto;
    public UILabel popularityValue;
    public UILabel constructPowerValue;

    public UIFamilyNoticeList notice;

    public UIEventListener editNoticeBtn;
    public UIEventListener editXuanyanBtn;

    public UIFamilyInputBox inputBox;

    private FamilyManager familyManager;

    public UILabel qqGroupNameLabel;
    public UILabel qqGroupStateLabel;
    public UILabel qqGroupOPBtnLabel;
    public UIEventListener qqGroupOPBtn;
    public GameObject qqGroupOPBtnBlockBgGO;



    void Awake()
    {
        familyManager = Singleton<FamilyManager>.GetInstance();
        familyManager.SetRightBtn(FamilyRightType.FAMILY_RIGHT_EDIT_MANIFESTO, editXuanyanBtn, onEditXuanyanBtnClick);
        familyManager.SetRightBtn(FamilyRightType.FAMILY_RIGHT_NOTICE, editNoticeBtn, onEditNoticeBtnClick);
        
        if (TdirManager.IsIOSCheckVersion)
        {
            if (null != qqGroupOPBtn && null != qqGroupOPBtn.gameObject)
            {
                qqGroupOPBtn.gameObject.SetActive(false);
            }
        }
	}

    public void RefreshContent()
    {
        MyFamilyBriefInfo info = familyManager.myfamilyBriefInfo;
        // Without brief info every label keeps its old text. The labels themselves are not
        // null-checked, so each one must be assigned in the inspector.
        if (info != null)
        {
            familyName.text = info.familyName;
            familyLeaderName.text = info.ownerRoleName;
            level.text = info.familyLevel.ToString();
            money.text = info.familyMoney.ToString();
            maintenanceCost.text = info.familyMaintainMoney.ToString();
            member.text = string.Format("{0}/{1}", info.familyCurMemberNum, info.familyMaxMemberNum);
            // The total is divided by 10 using unsigned integer division, e.g. 12345 displays as
            // 1234.
            uint fv = info.familyTotalFightPoint / 10;
            fightValue.text = fv.ToString();
            mainifesto.text = info.manifesto;
            string minPopulart = info.familyMinPopularity.ToString();
            // Popularity is shown as current over the family minimum, e.g. 80 and 100 give
            // "80/100".
            popularityValue.text = info.familyPopularityNum.ToString() + "/" + minPopulart;
            constructPowerValue.text = info.familyContructPower.ToString();
            notice.RefreshContent(info.noticeList);
        }
    }

     void onEditNoticeBtnClick(GameObject obj)
    {
        // One input box serves both edits. The FamilyInputType passed after activating it selects
        // which text is being edited, and inputBox must be assigned.
        inputBox.gameObject.SetActive(true);
        inputBox.SetTitleClearContent(FamilyInputType.notice);
    }

    void onEditXuanyanBtnClick(GameObject obj)
    {
        inputBox.gameObject.SetActive(true);
        inputBox.SetTitleClearContent(FamilyInputType.xuanyan);
    }


#region QQ群 功能
    private void OnQQGroupBtnClicked(GameObject obj)
    {
    }
#endregion

}
