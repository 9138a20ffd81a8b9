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
        JUEXING_PIECE_2_ITEM_EXCHANGE_RATIO = 4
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
        ERR_JUEXING_NO_DIAMOND_UPGRADE_COUNT = 5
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
}
