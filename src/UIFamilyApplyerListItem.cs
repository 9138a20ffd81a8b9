/*
 * Displays one join applicant (name, level, profession text, recommender and requested position)
 * with approve and reject buttons. Both buttons are wired through the family manager's SetRightBtn
 * with the APPROVE_ORREJECT right. Either button sends the stored applicant to
 * RequestApproveOrRejectJoin with true or false.
 */
using Assets.Scripts.Common;
using UnityEngine;

public class UIFamilyApplyerListItem : ScrollViewAdapterItemBase
{
    public UILabel name;
    public UILabel level;
    public UILabel job;
    public UISprite professionSprite;
    public UILabel proposer;
    public UILabel degree; //职位
    public UILabel status;
    public UIEventListener passBtn;
    public UIEventListener refuseBtn;

    private FamilyApplyerInfo applyer;

    private void Awake()
    {
        FamilyManager.GetInstance().SetRightBtn(FamilyRightType.APPROVE_ORREJECT,passBtn,onPassBtnClick,false);
        FamilyManager.GetInstance().SetRightBtn(FamilyRightType.APPROVE_ORREJECT, refuseBtn, onRefuseBtnClick, false);

        professionSprite.gameObject.SetActive(false);
    }
    public void RefreshContent(FamilyApplyerInfo item)
    {
        applyer = item;
        name.text = item.roleName;
        level.text = item.level.ToString();
        job.text = FamilyManager.GetInstance().GetProfessionText(item.profession);

        proposer.text = item.recommerRoleName;
        degree.text = FamilyManager.GetPositionString(item.applyPosition);
    }

    private void onPassBtnClick(GameObject obj)
    {
        ApproveOrReject(true);
    }

    private void onRefuseBtnClick(GameObject obj)
    {
        ApproveOrReject(false);
    }

    /// <summary>
    /// Does nothing until RefreshContent has stored an applicant.
    /// </summary>
    private void ApproveOrReject(bool choice)
    {
        if (applyer != null)
        {
            FamilyManager.GetInstance().RequestApproveOrRejectJoin(applyer, choice);
        }
    }
}
