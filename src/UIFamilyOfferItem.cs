/*
 * One row in a family member list. InitWithMember binds a member and writes the name and current
 * contribution, plus the position and historic contribution when those labels are wired. Rows
 * built without a job label instead tint their background by the member's JudgeIsCanDisStoreItem
 * result. Clicks are forwarded through clickedEvent with the row itself, and Selected mirrors its
 * value onto a highlight object.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class UIFamilyOfferItem : MonoBehaviour
{
    public UILabel memberNameLabel;

    public UILabel curContributionLabel;

    public UILabel historyContributionLabel;

    public UILabel jobLabel;

    public UIEventListener clickListener;

    public UISprite bgSprite;

    public delegate void ItemClickedEventHandler(UIFamilyOfferItem item);

    public event ItemClickedEventHandler clickedEvent;

    public GameObject selectedGO;

    public FamilyMemberInfo mBindedMember;

    private bool mSelected;

    public FamilyMemberInfo BindedMemberInfo
    {
        get { return mBindedMember; }
    }

    void Awake()
    {
        // The click is wired once here; the handler raises clickedEvent only when there is a
        // subscriber, so an unobserved row ignores clicks.
        clickListener.onClick = OnClickedItem;
    }

    void OnClickedItem(GameObject obj)
    {
        if(clickedEvent != null)
        {
            clickedEvent(this);
        }
    }

    public void InitWithMember(FamilyMemberInfo info)
    {
        mBindedMember = info;
        memberNameLabel.text = info.roleName;
        // convertBigNum formats the raw contribution for display instead of printing the full
        // integer.
        curContributionLabel.text = StringHelper.convertBigNum(info.contribute);
        if(jobLabel != null)
        {
            jobLabel.text = FamilyManager.GetPositionString(info.position);
        }
        if (historyContributionLabel != null)
        {
            historyContributionLabel.text = StringHelper.convertBigNum(info.historyTotalContribute);
        }
        // Only rows without a job label get a tint, grey when the check fails and a fixed light
        // colour when it passes. Rows with a job label keep the prefab's background colour.
        if (jobLabel == null)
        {
            bool isOk = mBindedMember.JudgeIsCanDisStoreItem();
            if (!isOk)
            {
                bgSprite.color = Color.gray;
            }
            else
            {
                bgSprite.color = new Color(1, 0.972549f, 0.8156863f);
            }
        }
    }

    public  bool Selected
    {
        get
        {
            return mSelected;
        }
        set
        {
            // The flag and the highlight object are set together, so reading Selected always
            // matches what is shown.
            mSelected = value;
            selectedGO.SetActive(value);
        }
    }

    void OnDestory()
    {
        memberNameLabel = null;
        curContributionLabel = null;
        jobLabel = null;
        selectedGO = null;
        historyContributionLabel = null;
    }

}
