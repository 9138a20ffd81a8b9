namespace PkgCS
{
    /// <summary>Sets the beast that follows the leader (0: none).</summary>
    public class CSSummonBeastEquipReq
    {
        public uint dwSummonBeastID;
    }

    /// <summary>The reply to CSSummonBeastEquipReq (0 is success).</summary>
    public class CSSummonBeastEquipRes
    {
        public int iResult;
    }

    /// <summary>Summons a beast (level 1) or raises it to dwSummonBeastLevel with fragments and gold.</summary>
    public class CSSummonBeastMixReq
    {
        public uint dwSummonBeastID;
        public uint dwSummonBeastLevel;
    }

    /// <summary>The reply to CSSummonBeastMixReq (0 is success).</summary>
    public class CSSummonBeastMixRes
    {
        public int iResult;
    }

    /// <summary>The player's raid counters: raids done and allowed today, times raided, attempts bought.</summary>
    public class CSRobSummonBeastChipInfoRes
    {
        public int iResult;
        public int iDoRobTimes;
        public int iDoRobMaxTimes;
        public int iBeRobedTimes;
        public int iBeRobedMaxTimes;
        public int iBuyRobCount;
        /// <summary>When (server seconds) the player's raid protection ends.</summary>
        public int iDefExpireTime;
    }

    /// <summary>Raids a player for a fragment (bRobType 1: a fragment, 2: a fragment token).</summary>
    public class CSDoRobSummonBeastChipReq
    {
        public byte[] szOpenID;
        public ulong ullRoleID;
        public uint dwSummonChipItemID;
        public byte bRobType;
        /// <summary>1 when the raid is the tutorial's.</summary>
        public sbyte chNewBieFlag;
    }

    /// <summary>
    /// The outcome of a raid (pushed as kCSDoRobSummonBeastChipRes): iRobResult 0 won, 1 lost; the
    /// fragment won, the reward boxes, the gold a lost raid gives, and the counters after it.
    /// </summary>
    public class CSDoRobSummonBeastChipRes
    {
        public int iResult;
        public int iRobResult;
        public uint dwSummonChipItemID;
        public int iAwardNum;
        /// <summary>The reward boxes: the first is the prize won, the others what the boxes not picked held.</summary>
        public CommonRandomReward[] astAwardList = new CommonRandomReward[0];
        public int iFailAwardMoney;
        public CSRobSummonBeastChipInfoRes stRobSummonBeastChipInfo = new CSRobSummonBeastChipInfoRes();
        /// <summary>The player raided.</summary>
        public RoleInfo4SummonChipRob stOpponent = new RoleInfo4SummonChipRob();
    }
}
