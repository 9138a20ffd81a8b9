/*
 * Waits for the common message box's confirm button to appear, then makes it the click region and
 * highlights it.
 */
using Assets.Scripts.Common;
using UnityEngine;
public class NewbieGuideClickMessageConfirmScript : NewbieGuideBaseScript
{
	protected override void Initialize()
	{
	}

	protected override void Update()
	{
		// Polled every frame while isInitialize is false; a missing button just retries next frame
		// and never reports an error.
		if (!base.isInitialize)
		{
			GameObject newbieGuideConfirmGameObject = MonoSingleton<UICommonManager>.GetInstance().messageBoxControl.GetNewbieGuideConfirmGameObject();
			if (null != newbieGuideConfirmGameObject)
			{
				this.SetClickRegion(newbieGuideConfirmGameObject);
				this.AddHighLightGameObject(newbieGuideConfirmGameObject, true);
				base.Initialize();
			}
		}
	}

	protected override bool IsDelegateClickEvent()
	{
		return true;
	}

	protected override bool IsDelegateModalControl()
	{
		return true;
	}
}
