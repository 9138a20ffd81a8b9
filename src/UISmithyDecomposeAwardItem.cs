/*
 * Fills one decomposition reward row: goods use the pooled icon, name and count, while money uses
 * the fixed money texture, the localized label and the amount.
 */
using Assets.Scripts.Common;
using UnityEngine;

public class UISmithyDecomposeAwardItem : MonoBehaviour
{
	public UITexture itemIcon;

	public UILabel nameLabel;

	public UILabel countLabel;

	public Texture moneyIcon;

	public void RefreshContent(BaseGoods good)
	{
		itemIcon.mainTexture = MonoSingleton<UIResourcesPool>.GetInstance().GetItemTexture(good.icon);
		nameLabel.text = good.name;
		countLabel.text = good.num.ToString();
	}

	public void RefreshContent(int money)
	{
		itemIcon.mainTexture = moneyIcon;
		nameLabel.text = Localization.instance.Get("Money");
		countLabel.text = money.ToString();
	}
}
