/*
 * Sets the detail material list's buttons from ownership: an owned beast shows confirm when it is
 * not equipped and cancel when it is, and an unowned one shows neither. Its effect step completes
 * at once, and cancel takes the same path as confirm.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class UISummonBeastDetailMaterialList : UISummonBeastBaseMaterialList {

	public override void Refresh(SummonBeast summonBeast)
	{
		mSummonBeast = summonBeast;

		if(MonoSingleton<SummonBeastManager>.GetInstance().HasSummonBeast(summonBeast.summonBeastId))
		{
			bool equipped = MonoSingleton<SummonBeastManager>.GetInstance().GetCurrentSummonBeastId() == summonBeast.summonBeastId;

			confirmButton.SetActive(!equipped);
			cancelButton.SetActive(equipped);
		}
		else
		{
			confirmButton.SetActive(false);
			cancelButton.SetActive(false);
		}
		RefreshInfo();
	}
	
	public override void ShowEffect() 
	{
		CompleteHandler();
	}

	protected override void CancelClickHandler(GameObject go) 
	{
        ConfirmClickHandler(go);
	}
}
