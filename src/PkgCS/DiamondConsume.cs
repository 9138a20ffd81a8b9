namespace PkgCS
{
    /// <summary>What diamonds are spent on.</summary>
    public enum DiamondConsumeType
    {
        /// <summary>Gold (coins) bought in the guild map.</summary>
        CT_BUY_COINS = 1,
        /// <summary>Gold bought when a trade shop price is short of it.</summary>
        DiamondConsumeType_BuyMoney = 2,
        /// <summary>A summon beast level bought in place of missing fragments.</summary>
        DCT_SUMMONBEAST = 3,
        /// <summary>Gold for awakening bought with diamonds.</summary>
        DIAMONDCONSUME_JUEXING = 4,
        /// <summary>More summon beast fragment raids for today.</summary>
        DCT_BUY_ROB_TIMES = 5
    }

    /// <summary>The tries left at a hard dungeon: today's tries and those bought (today, and left in total).</summary>
    public class DougeonTryTimesItem
    {
        public ushort wDougeonID;
        public ushort wTimes;
        public ushort wTodayBuyCnt;
        public uint dwTotalLeftBoughtCnt;
    }

    /// <summary>Spends diamonds on bType; aullParam says on what (e.g. a summon beast id and the missing items).</summary>
    public class CSDiamondConsumeReq
    {
        public byte bType;
        public ulong[] aullParam = new ulong[0];
    }

    /// <summary>The reply to CSDiamondConsumeReq (0 is success), with the coin purchases left today.</summary>
    public class CSDiamondConsumeRes
    {
        public int iResult;
        public byte bType;
        public uint dwBuyCoinLeftTimes;
    }

    /// <summary>Asks for today's diamond purchases left (after login).</summary>
    public class CSDiamondConsumeInfoReq
    {
    }

    /// <summary>Today's coin purchases left and the tries left at each hard dungeon.</summary>
    public class CSDiamondConsumeInfoRes
    {
        public int iResult;
        public uint dwBuyCoinLeftTimes;
        public DougeonTryTimesItem[] astHardDungeonTryTimes = new DougeonTryTimesItem[0];
    }
}
