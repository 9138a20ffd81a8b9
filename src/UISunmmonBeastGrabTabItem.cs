/*
 * A tab item for one summon chip: Refresh shows its icon and the count held in the backpack
 * against itemData.num and keeps its ID. A click stores that ID in SummonBeastManager, hides the
 * strengthen control, then opens and refreshes the grab panel.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class UISunmmonBeastGrabTabItem : MonoBehaviour {
	public UIEventListener grab;
    public UITexture icon;
    public UILabel numLable;
	uint summonChipItemID;

	void Awake () 
	{
		grab.onClick = GrabClickHandle;
    }

    void GrabClickHandle(GameObject go)
    { 
		MonoSingleton<SummonBeastManager>.GetInstance().summonChipItemID = summonChipItemID;
		Singleton<UIHallManagerRegister>.GetInstance().summonBeastStrengthenControl.controlEnabled = false;
		Singleton<UIHallManagerRegister>.GetInstance().summonBeastGrabPanel.controlEnabled = true;
		Singleton<UIHallManagerRegister>.GetInstance().summonBeastGrabPanel.Refresh();
    }

    public void Refresh(BaseItem itemData, int i)
    {
        ssLogger.Log("从背包里面去取");
        icon.mainTexture = itemData.GetIconTextrue();
        // The count on the left comes from the backpack, and the one on the right from
        // itemData.num.
        numLable.text = MonoSingleton<BackpackManager>.GetInstance().GetBaseItemNum(itemData.id) + "/" + itemData.num;
        summonChipItemID = itemData.id;

    }
}
