using System.Collections.Generic;
using Assets.Scripts.Common;
using PkgCS;
using PkgData;

/// <summary>
/// The unlock table (Resources/Config/UnlockConf): tells whether a function is unlocked for the
/// leader and what the player is told while it is not.
/// </summary>
public class UnlockDataManager : Singleton<UnlockDataManager>
{
    private const string ConfPath = "Config/UnlockConf";

    /// <summary>Unlocks when the dungeon Param[0] is cleared.</summary>
    public const ushort UnlockByDungeon = 2;

    private Dictionary<uint, UnlockConf> mConfs = new Dictionary<uint, UnlockConf>();

    public override void Init()
    {
        List<UnlockConf> rows = ConfTable.Load<UnlockConf>(ConfPath);
        for (int i = 0; i < rows.Count; i++)
        {
            mConfs[rows[i].dwID] = rows[i];
        }
    }

    /// <summary>The row of an unlock id, or null.</summary>
    public UnlockConf GetData(uint id)
    {
        UnlockConf conf;
        return mConfs.TryGetValue(id, out conf) ? conf : null;
    }

    /// <summary>The text telling how to unlock the function (empty without a row).</summary>
    public string GetUnlockTip(UNLOCK_ID_MACRO id)
    {
        UnlockConf conf = GetData((uint)id);
        return conf == null ? string.Empty : StringHelper.BytesToString(conf.szTip);
    }

    /// <summary>
    /// Whether the function is unlocked: the leader's level reaches the row's level, or the row's dungeon is cleared; a function without a row is not held
    /// back. When it is locked and showTips is set, the unlock tip is shown (for duration
    /// seconds; 0 or less: the usual time).
    /// </summary>
    public bool CheckUnlock(UNLOCK_ID_MACRO id, bool showTips = false, float duration = -1f)
    {
        UnlockConf conf = GetData((uint)id);
        if (conf == null || conf.Param.Length == 0)
        {
            return true;
        }
        bool unlock;
        if (conf.wType == UnlockByDungeon)
        {
            unlock = DungeonSerialize.GetSerialize().GetDungeonStar((ushort)conf.Param[0]) > 0;
        }
        else
        {
            Character leader = MonoSingleton<LeaderCharacterManager>.GetInstance().LeaderCharacter;
            unlock = leader != null && leader.Level >= conf.Param[0];
        }
        if (!unlock && showTips)
        {
            ShowLockMsg(id, duration);
        }
        return unlock;
    }

    /// <summary>Shows the unlock tip of the function (for duration seconds; 0 or less: the usual time).</summary>
    public void ShowLockMsg(UNLOCK_ID_MACRO id, float duration = -1f)
    {
        string tip = GetUnlockTip(id);
        if (duration > 0f)
        {
            MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(tip, null, duration);
        }
        else
        {
            MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(tip);
        }
    }
}
