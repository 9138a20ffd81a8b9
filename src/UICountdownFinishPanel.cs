/*
 * A click on the panel disables this control and then calls ConfirmFallTaskSuc on NewTaskManager;
 * disabling runs no extra step here.
 */
using Assets.Scripts.Common;
using UnityEngine;

public class UICountdownFinishPanel : UIBaseControl
{
	public UIEventListener clickListener;
	private void Awake()
	{
		clickListener.onClick = OnHancleClick;
	}
	protected override void OnControlDisable()
	{
	}
	private void OnHancleClick(GameObject go)
	{
		controlEnabled = false;
		MonoSingleton<NewTaskManager>.GetInstance().ConfirmFallTaskSuc();
	}
}
