/*
 * Shows one daily task row: title, liveness reward, progress bar and text, and a completed,
 * uncompleted or locked state. The id stored by Refresh lets the panel find this row's task again
 * and lets the enter button ask DailyTaskManager to jump to that task. The button is shown only
 * for the condition types CheckJumpEnable lists, with the progress label shown in its place
 * otherwise.
 */
using Assets.Scripts.Common;
using PkgCS;
using UnityEngine;
/// <summary>
/// 每日任务单个信息
/// </summary>
public class UIDailyTaskItem : MonoBehaviour
{
    /// <summary>
    /// Set on every Refresh; UIDailyTaskControl finds each row's task by it when updating text in
    /// place.
    /// </summary>
    public ulong id { get; private set; }

    public UILabel awardLabel;
    public UILabel titleLabel;
    public GameObject completeState;
    public GameObject uncompleteState;
    public GameObject lockState;
    public UILabel lockLabel;
    public GameObject unlockState;
    public UIProgressClipSprite progress;
    public UILabel progressLabel;
    public UIEventListener enterBtn;
    public GameObject progressLable;

    private void Awake()
    {
        if (enterBtn != null)
        {
            // The click is wired once, on Awake, and the handler reads id at click time.
            enterBtn.onClick = OnClickEnterHandler;
        }
    }

    public void Refresh(ulong id, TASK_CONDITION_MACRO condition, string title, uint currentValue, uint totalValue, uint awardValue, bool isLock, string lockString)
    {
        this.id = id;
        titleLabel.text = title;
        awardLabel.text = Localization.instance.Get("LivenessNum", awardValue.ToString());
        // Fill is current over total, so 3 of 5 fills 0.6; a total of 0 fills the bar fully
        // instead of dividing by zero, and a current value above total gives a fill above 1.
        progress.fillAmount = totalValue == 0 ? 1 : (float)currentValue * 1.0f / (float)totalValue;
        progressLabel.text = currentValue + "/" + totalValue;
        if (isLock == false)
        {
            // A task counts as complete when current reaches or exceeds total. A value above
            // total also shows as completed.
            bool complete = currentValue >= totalValue ? true : false;
            completeState.SetActive(complete);
            uncompleteState.SetActive(!complete);
            lockState.SetActive(false);
            awardLabel.gameObject.SetActive(true);
            unlockState.SetActive(true);
        }
        else
        {
            // A locked row hides the award label and both completion states and shows lockString,
            // which may be null.
            completeState.SetActive(false);
            uncompleteState.SetActive(false);
            lockState.SetActive(true);
            lockLabel.text = lockString;
            awardLabel.gameObject.SetActive(false);
            unlockState.SetActive(false);
        }
        // When both objects exist, only one of the enter button and the progress label is visible
        // at a time.
        bool jumpEnable = CheckJumpEnable(condition);
        if (null != progressLable)
        {
            progressLable.SetActive(!jumpEnable);
        }
        if (null != enterBtn)
        {
            enterBtn.gameObject.SetActive(jumpEnable);
        }
    }

    /// <summary>
    /// Returns true only for the listed condition types; any other condition gets no jump button.
    /// </summary>
    private bool CheckJumpEnable(TASK_CONDITION_MACRO condition)
    {
        switch (condition)
        {
            case TASK_CONDITION_MACRO.TCM_CHAPTER:
            case TASK_CONDITION_MACRO.TCM_MAIN_CHAPTER_FIRST_PASS:
            case TASK_CONDITION_MACRO.TCM_DUNGEON:
            case TASK_CONDITION_MACRO.TCM_DUNGEON_FIRST_PASS_COUNT:
            case TASK_CONDITION_MACRO.TCM_PROPERTY:
            case TASK_CONDITION_MACRO.TCM_EVOLUTION:
            case TASK_CONDITION_MACRO.TCM_ADVANCE:
            case TASK_CONDITION_MACRO.TCM_PET_STRENGTHEN:
            case TASK_CONDITION_MACRO.TCM_PET_STRENGTHEN_ANY_LEVEL:
            case TASK_CONDITION_MACRO.TCM_PET_JINJIE:
            case TASK_CONDITION_MACRO.TCM_CHARACTER_ORDER:
            case TASK_CONDITION_MACRO.TCM_CHAPTER_AND_DUNGEON:
            case TASK_CONDITION_MACRO.TCM_GOLD_DUNGEON:
            case TASK_CONDITION_MACRO.TCM_TOPOFTOWER:
            case TASK_CONDITION_MACRO.TCM_COMPLETE_COUNT_CHAPTER:
            case TASK_CONDITION_MACRO.TCM_COMPLETE_COUNT_DUNGEON:
            case TASK_CONDITION_MACRO.TCM_COMPLETE_COUNT_MANY_DUNGEON:
            case TASK_CONDITION_MACRO.TCM_EQUIP_STRENGTHEN:
            case TASK_CONDITION_MACRO.TCM_EQUIP_ADVANCE:
            case TASK_CONDITION_MACRO.TCM_SKILL_UPGRADE:
            case TASK_CONDITION_MACRO.TCM_ARENA:
            case TASK_CONDITION_MACRO.TCM_EXPLORATION:
                return true;
        }
        return false;
    }

    void OnClickEnterHandler(GameObject go)
    {
        MonoSingleton<DailyTaskManager>.GetInstance().JumpToFinishTask(id);
    }
}
