/*
 * Turns on the player hatred display in battle and keeps the step open until the screen-lock modal
 * is clicked. ModalClickHandler uses ForceClear to switch the display off and unsubscribe before
 * completing. Outside battle, Initialize calls Error.
 */
using Assets.Scripts.Common;
using UnityEngine;

public class NewbieGuideShowPlayerHatredScript : NewbieGuideBaseScript
{
	public NewbieGuideShowPlayerHatredScript()
	{}
	
	protected override void Initialize()
	{
		if(MonoSingleton<UIBattleManager>.HasInstance())
		{
			MonoSingleton<UIBattleManager>.GetInstance().mainControl.SwitchPlayerHatred(true);
			MonoSingleton<UINewbieGuideManager>.GetInstance().screenLockControl.ModalClickEvent += ModalClickHandler;

			base.Initialize();
		}
        else
        {
            Error("NewbieGuideShowPlayerHatredScript不在战斗中");
        }
	}
	
	protected override void ForceClear ()
	{
		MonoSingleton<UIBattleManager>.GetInstance().mainControl.SwitchPlayerHatred(false);
		MonoSingleton<UINewbieGuideManager>.GetInstance().screenLockControl.ModalClickEvent -= ModalClickHandler;
	}
	
	/// <summary>
	/// Unsubscribing first means later modal clicks no longer reach this handler once the step
	/// completes.
	/// </summary>
	private void ModalClickHandler()
	{
		ForceClear();
		CompleteHandler();
	}
}
