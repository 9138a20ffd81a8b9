using UnityEngine;

/// <summary>
/// The button of one activity; its red point shows while the activity has an award to claim.
/// </summary>
public class UIActivityBtn : MonoBehaviour
{
    public GameObject redPoint;

    public UILabel nameLabel;

    public void RefreshActivityBtn(ActivityInfo info)
    {
        if (nameLabel != null && info != null && info.data != null)
        {
            nameLabel.text = StringHelper.BytesToString(info.data.stHydraActivityData.szActName);
        }
        if (redPoint != null)
        {
            redPoint.SetActive(info != null && info.logic != null && info.logic.IsCanGetAward());
        }
    }
}
