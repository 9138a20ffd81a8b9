/*
 * Shows one task entry, with its name and at most one status sprite taken from NewTaskManager's
 * task state. Clicking it stores the task ID as NewTaskManager's current task, enables the family
 * task control and disables the family task NPC control.
 */
using Assets.Scripts.Common;
using UnityEngine;

public class UITaskItem : MonoBehaviour
{
	public UILabel name;

	private int taskID;

	public UIEventListener clickEvent;

	public UISprite m_spriteNotAccept;

	public UISprite m_spriteDoing;

	public UISprite m_spriteFailure;

	public UISprite m_spriteCannotAccept;

	public UISprite m_spriteCanBeDown;

	private void Start()
	{
		this.clickEvent.onClick = new UIEventListener.VoidDelegate(this.ClickChildBtn);
	}

	private void Dispose()
	{
	}

	public void RefreshItem(string name, int taskID, int version)
	{
		// The version is used only for this lookup. Only taskID is kept, and a click sets
		// mCurTaskVersion to 0.
		Task taskInfoByTaskID = MonoSingleton<NewTaskManager>.GetInstance().GetTaskInfoByTaskID((uint)taskID, (uint)version);
		this.name.text = name;
		this.taskID = taskID;
		this.SetTaskStatus(taskInfoByTaskID.curState);
	}

	private void ClickChildBtn(GameObject go)
	{
		MonoSingleton<NewTaskManager>.GetInstance().mCurTaskID = this.taskID;
		MonoSingleton<NewTaskManager>.GetInstance().mCurTaskVersion = 0;
		MonoSingleton<UIFamilyManager>.GetInstance().familyTaskControl.controlEnabled = true;
		MonoSingleton<UIFamilyManager>.GetInstance().familyTaskNPCControl.controlEnabled = false;
	}

	/// <summary>
	/// All five sprites are hidden first, so at most one is visible; a state matched by no branch
	/// leaves every sprite hidden.
	/// </summary>
	private void SetTaskStatus(taskState state)
	{
		this.m_spriteNotAccept.gameObject.SetActive(false);
		this.m_spriteDoing.gameObject.SetActive(false);
		this.m_spriteFailure.gameObject.SetActive(false);
		this.m_spriteCannotAccept.gameObject.SetActive(false);
		this.m_spriteCanBeDown.gameObject.SetActive(false);
		if (state == taskState.TASK_STATE_CAN_ACCEPT)
		{
			this.m_spriteNotAccept.gameObject.SetActive(true);
		}
		else if (state == taskState.TASK_STATE_NOT_SUBMIT)
		{
			this.m_spriteDoing.gameObject.SetActive(true);
		}
		else if (state == taskState.TASK_STATE_LIMITED)
		{
			this.m_spriteFailure.gameObject.SetActive(true);
		}
		else if (state == taskState.TASK_STATE_GOT_SUCCEEDED)
		{
			this.m_spriteCanBeDown.gameObject.SetActive(true);
		}
		else if (state == taskState.TASK_STATE_CANNOT_ACCEPT)
		{
			this.m_spriteCannotAccept.gameObject.SetActive(true);
		}
		else
		{
			this.m_spriteNotAccept.gameObject.SetActive(false);
			this.m_spriteDoing.gameObject.SetActive(false);
			this.m_spriteFailure.gameObject.SetActive(false);
		}
	}
}
