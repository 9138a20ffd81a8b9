using PkgCS;
using UnityEngine;

/// <summary>The result of a single lottery draw: what was drawn, and the button that closes it.</summary>
public class UILotterySingleAward : MonoBehaviour
{
    public UILabel awardLabel;

    public GameObject confirmButton;

    /// <summary>Shows the awards of the draw.</summary>
    public void Show(CommonRandomReward[] awards)
    {
        gameObject.SetActive(true);
        if (awardLabel == null)
        {
            return;
        }
        string awardsText = string.Empty;
        for (int i = 0; i < awards.Length; i++)
        {
            if (awards[i] == null || awards[i].stGoodsInfo == null)
            {
                continue;
            }
            CSGoodsInfo goods = awards[i].stGoodsInfo;
            Item item = goods.stItem != null ? goods.stItem : goods.stEquip;
            string line = item != null ? item.dwId + " x" + item.dwNum : goods.dwMoney.ToString();
            awardsText += (awardsText.Length > 0 ? "\n" : string.Empty) + line;
        }
        awardLabel.text = awardsText;
    }
}
