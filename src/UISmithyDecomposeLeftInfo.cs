/*
 * Asks the player to confirm a decompose and reports a confirmed choice through ConfirmEvent.
 * Initialize must run first, because it wires the confirm button to the confirmation message box.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class UISmithyDecomposeLeftInfo : MonoBehaviour
{
	public delegate void DecomposeLeftInfoDelegate();
	public event DecomposeLeftInfoDelegate ConfirmEvent;
	
	public GameObject confirmButton;
	public UITexture itemIcon;
	
	public void Initialize()
	{
		UIEventListener.Get(confirmButton).onClick = ConfirmClickHandler;
	}
	
	public void Refresh(Equipment equipment)
	{
		itemIcon.mainTexture = equipment.GetIconTextrue();
	}
	
	void ConfirmClickHandler(GameObject go)
	{
		MonoSingleton<UICommonManager>.GetInstance().messageBoxControl.ShowMessage(Localization.instance.Get("IsSureDeCompose"), UIMessageBox.Type.OKCancel, ComfirmHandler);
	}
	
	/// <summary>
	/// Raises ConfirmEvent each time the message box calls back, without inspecting mb.
	/// </summary>
	void ComfirmHandler(UIMessageBox mb)
	{
		if (null != ConfirmEvent)
		{
			ConfirmEvent();
		}
	}
}
