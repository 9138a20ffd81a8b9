namespace PkgCS
{
    /// <summary>
    /// The keys of the awakening main config: the top level of the copper, silver and gold tiers, and
    /// how many awakening pieces make one item in an exchange.
    /// </summary>
    public enum JUEXING_MAIN_CONTROL_DATA
    {
        JUEXING_MAIN_CONTROL_DATA_COPPERMAXLEVEL = 1,
        JUEXING_MAIN_CONTROL_DATA_SILVERMAXLEVEL = 2,
        JUEXING_MAIN_CONTROL_DATA_GOLDMAXLEVEL = 3,
        JUEXING_PIECE_2_ITEM_EXCHANGE_RATIO = 4,
        /// <summary>The item the guild factory's awakening fusion makes (one a fusion).</summary>
        JUEXING_FUSION_OUTPUT_ITEM_ID = 5
    }

    /// <summary>What an awakening request asks for.</summary>
    public enum EJuexingOperationDef
    {
        EJuexingOperationDef_BUY_BLESS_BY_MONEY = 1,
        EJuexingOperationDef_BUY_BLESS_BY_DIAMOND = 2,
        EJuexingOperationDef_ITEM_EXCHANGE = 3
    }

    /// <summary>The awakening reply's result codes (0 is success).</summary>
    public enum EJuexingErrorCodeDef
    {
        ERR_JUEXING_NOT_ENOUGH_DIAMOND = 1,
        ERR_JUEXING_NOT_ENOUGH_MONEY = 2,
        ERR_JUEXING_LEVEL_IS_MAX = 3,
        ERR_JUEXING_NOT_ENOUGH_ITEM = 4,
        ERR_JUEXING_NO_DIAMOND_UPGRADE_COUNT = 5,
        ERR_JUEXING_NOT_ENOUGH_CONTRIBUTION = 6,
        ERR_JUEXING_NO_FUSION_COUNT = 7
    }

    /// <summary>An awakening request: the operation, and for an exchange how many items to make.</summary>
    public class CSJuexingReq
    {
        public byte bOperation;
        public ushort wExchangeNum;
    }

    /// <summary>
    /// The reply to an awakening request; for an upgrade, whether the attempt gained (bSuccess 1)
    /// and the role's awakening level and bless after it.
    /// </summary>
    public class CSJuexingRsp
    {
        public int iResult;
        public byte bOperation;
        public byte bSuccess;
        public ushort wJuexingLevel;
        public uint dwBlessVal;
    }

    /// <summary>CS_CMD_FAMILY_EXCHANGE_INFO_REQ: the guild factory's awakening fusions left today.</summary>
    public class CSExchangeInfoReq
    {
    }

    /// <summary>CS_CMD_FAMILY_EXCHANGE_INFO_RES: 0 or an error code, and the fusions left today.</summary>
    public class CSExchangeInfoRsp
    {
        public int iResult;
        public ushort wLeftTimes;
    }

    /// <summary>CS_CMD_FAMILY_EXCHANGE_ITEM_REQ: fuse wNum times in the guild factory.</summary>
    public class CSExchangeItemReq
    {
        public ushort wNum;
    }

    /// <summary>
    /// CS_CMD_FAMILY_EXCHANGE_ITEM_RES: 0 or an error code, the fusions made and the ones left today,
    /// and the player's contribution and gold after them.
    /// </summary>
    public class CSExchangeItemRsp
    {
        public int iResult;
        public ushort wNum;
        public ushort wLeftTimes;
        public uint dwContribution;
        public uint dwMoney;
    }
}
