/*
 * One notice row that shows the notice text and a dash-separated date. Its delete button is
 * registered with FamilyManager under FAMILY_RIGHT_THREE and passes the notice last given to
 * RefreshContent to RequestDelNotice.
 */
using Assets.Scripts.Common;
using PkgData;
using UnityEngine;

public class UIFamilyNoticeListItem : MonoBehaviour
{
    public UILabel content;
    public UILabel time;

    public UIEventListener delButton;
    FamilyNoticeInfo mInfo;

    private void Awake()
    {
        Singleton<FamilyManager>.GetInstance().SetRightBtn(FamilyRightType.FAMILY_RIGHT_THREE, delButton, HandleDelButton, false);
    }

    public void RefreshContent(FamilyNoticeInfo info)
    {
        mInfo = info;
        content.text = info.content;
        time.text = StringHelper.GetFormatDate(info.time, "-", true);
    }

    private void HandleDelButton(GameObject obj)
    {
        Singleton<FamilyManager>.GetInstance().RequestDelNotice(mInfo);
    }
}
