/*
 * Shows a status icon whose long press of 0.3 seconds opens a tip with the stored description, and
 * whose release closes it.
 */
using System;
using Assets.Scripts.Common;
using UnityEngine;

public class UITaskStatus : UIBaseControl
{
	public UITexture statusIcon;

	private UIEventListener eventClick;

	private string strTips = string.Empty;

	private void Awake()
	{
		this.eventClick = base.transform.GetComponent<UIEventListener>();
		this.eventClick.onLongPress = new UIEventListener.BoolDelegate(this.ShowTips);
		this.eventClick.longPressDuration = 0.3f;
		this.eventClick.longPressStopClick = true;
	}

	public void RefreshStatus(string statuID, string desc)
	{
		// Convert.ToUInt32 throws FormatException when statuID is not numeric.
		this.statusIcon.mainTexture = MonoSingleton<UIResourcesPool>.GetInstance().GetStatusTexture(Convert.ToUInt32(statuID));
		this.strTips = desc;
	}

	private void ShowTips(GameObject go, bool isPress)
	{
		if (isPress)
		{
			// The tip is anchored 110 units above this transform, and the widget height is passed
			// along.
			MonoSingleton<UICommonManager>.GetInstance().statusTipsControl.ShowStatusTips(this.strTips, base.transform, new Vector3(0f, 110f, 0f), base.transform.GetComponent<UIWidget>().height);
		}
		else
		{
			MonoSingleton<UICommonManager>.GetInstance().statusTipsControl.controlEnabled = false;
		}
	}
}
