using System.Collections.Generic;
using Assets.Scripts.Common;
using PkgCS;

/// <summary>
/// The task table (Resources/Config/NewTaskConf) and the task status table
/// (Resources/Config/NewTaskStatusConf).
/// </summary>
public class TaskConfigDataManager : Singleton<TaskConfigDataManager>
{
    private const string TaskTablePath = "Config/NewTaskConf";
    private const string StatusTablePath = "Config/NewTaskStatusConf";

    private ListView<NewTaskData> mTasks = new ListView<NewTaskData>();
    private DictionaryView<uint, NewTaskStatusData> mStatus = new DictionaryView<uint, NewTaskStatusData>();

    public override void Init()
    {
        mTasks.AddRange(ConfTable.Load<NewTaskData>(TaskTablePath));
        List<NewTaskStatusData> rows = ConfTable.Load<NewTaskStatusData>(StatusTablePath);
        for (int i = 0; i < rows.Count; i++)
        {
            mStatus[rows[i].dwStatusID] = rows[i];
        }
    }

    /// <summary>The row of a task id (the first version listed), or null.</summary>
    public NewTaskData GetTaskDataByID(uint taskID)
    {
        for (int i = 0; i < mTasks.Count; i++)
        {
            if (mTasks[i].wTaskID == taskID)
            {
                return mTasks[i];
            }
        }
        return null;
    }

    /// <summary>Times a day the task can be done (0: no limit, or no such task).</summary>
    public uint MaxFinishTimes(uint taskID)
    {
        NewTaskData data = GetTaskDataByID(taskID);
        return data == null ? 0u : data.dwMaxDailyFinishCnt;
    }

    /// <summary>The tasks the task NPC lists under one classification, in table order.</summary>
    public ListView<NewTaskData> GetTaskClassification(ushort classification)
    {
        ListView<NewTaskData> list = new ListView<NewTaskData>();
        for (int i = 0; i < mTasks.Count; i++)
        {
            if (mTasks[i].wClassificationName == classification)
            {
                list.Add(mTasks[i]);
            }
        }
        return list;
    }

    /// <summary>The awards a task's row gives, or null when there is no such task.</summary>
    public ListView<AwardData> GetTaskAwardsDataByID(uint taskID)
    {
        NewTaskData data = GetTaskDataByID(taskID);
        return data == null ? null : ToAwardData(data.astAward);
    }

    /// <summary>The goods a task's row asks the player to hand in, or null when there is no such task.</summary>
    public ListView<AwardData> GetTaskGoodsDataByID(uint taskID)
    {
        NewTaskData data = GetTaskDataByID(taskID);
        return data == null ? null : ToAwardData(data.astGoods);
    }

    /// <summary>
    /// Goods entries of a task row as awards: wType is the award kind, param[0] the id and
    /// param[1] the count; empty entries (type 0) are left out.
    /// </summary>
    private static ListView<AwardData> ToAwardData(NewTaskGoods[] goods)
    {
        ListView<AwardData> list = new ListView<AwardData>();
        for (int i = 0; goods != null && i < goods.Length; i++)
        {
            if (goods[i] == null || goods[i].wType == 0)
            {
                continue;
            }
            AwardData award = new AwardData();
            award.type = (PkgData.DungeonAwardType)goods[i].wType;
            award.param = new int[] { (int)goods[i].dwId, goods[i].dwPara };
            award.probility = goods[i].iProbility;
            list.Add(award);
        }
        return list;
    }

    public NewTaskStatusData GetStatuDataByStatuID(uint statusID)
    {
        NewTaskStatusData data;
        return mStatus.TryGetValue(statusID, out data) ? data : null;
    }

    /// <summary>The status rows a task's row names, or null when there is no such task.</summary>
    public ListView<NewTaskStatusData> GetStatusListByTaskID(uint taskID)
    {
        NewTaskData data = GetTaskDataByID(taskID);
        if (data == null)
        {
            return null;
        }
        ListView<NewTaskStatusData> list = new ListView<NewTaskStatusData>();
        for (int i = 0; i < data.adwStatusID.Length; i++)
        {
            NewTaskStatusData status = GetStatuDataByStatuID(data.adwStatusID[i]);
            if (status != null)
            {
                list.Add(status);
            }
        }
        return list;
    }
}
