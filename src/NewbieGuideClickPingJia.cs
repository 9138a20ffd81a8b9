/*
 * When Boot's IsOpenComment is true, opens the WGPlugin PingJia dialog with the localized
 * PingJiaTitle and PingJiaContent texts; no click region, highlight or base.Initialize is set up
 * here.
 */
using Assets.Scripts.Common;
using UnityEngine;
public class NewbieGuideClickPingJia : NewbieGuideBaseScript
{
	protected override void Initialize()
	{
		if (!MonoSingleton<Boot>.GetInstance().IsOpenComment)
		{
			return;
		}
		string title = Localization.instance.Get("PingJiaTitle");
		string body = Localization.instance.Get("PingJiaContent");
		WGPlugin.OpenPingJia(title, body);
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
