/*
 * The strengthen panel's left side. It shows the equipment icon and next-level cost, and enables
 * the strengthen button only when the leader's gold covers that cost. Initialize2 must run before
 * input; it forwards both press and release of the button through StrenthenEvent.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class UISmithyStrengthenLeftSide : UIBasePanel
{
	public GameObject strengthenButton;
	public GameObject autoStrengthenButton;
	public UITexture equipmentIcon;
	public UILabel costLabel;
	
	public delegate void EquipmentStrenthenDelegate(GameObject go, bool state);
	public event EquipmentStrenthenDelegate StrenthenEvent;

	public void Initialize2() {
		UIEventListener.Get(strengthenButton).onPress = StrengenClickHandler;
	}
	
	public void RefreshContent(Equipment equipment)
	{
		if (null == equipment)
		{
			return;
		}
		equipmentIcon.mainTexture = equipment.GetIconTextrue();
		// At max level the cost shows 0 and the button's enabled state is left as it was.
		if (equipment.maxStrengthenLv <= equipment.strengthenLv) {
			costLabel.text = "0";
        }
        else
        {
			uint mMoney = (uint)Assets.Scripts.Common.MonoSingleton<LeaderCharacterManager>.GetInstance().mMoney;
			uint cost = Singleton<EquipmentStrengthenDataManager>.GetInstance ().GetStrengthenMoney (equipment.strengthenLv, equipment.quality);
			costLabel.text = cost.ToString();
			costLabel.color = UITools.GetMoneyColor(mMoney >= cost);
            if (mMoney < cost)
            {
                strengthenButton.GetComponent<UIBaseButton>().SetEnable(false, true);
            }
            else
            {
                strengthenButton.GetComponent<UIBaseButton>().SetEnable(true, true);
            }
		}
	}
	
	/// <summary>
	/// state is true on press and false on release; StrengthenControl uses it to track whether the
	/// button is held.
	/// </summary>
	void StrengenClickHandler(GameObject go, bool state)
	{
		if (null != StrenthenEvent)
		{
			StrenthenEvent(go, state);
		}
	}
}
