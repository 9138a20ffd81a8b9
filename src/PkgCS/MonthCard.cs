namespace PkgCS
{
    /// <summary>One month card as configured on the server (texts are UTF-8 bytes).</summary>
    public class MonthCardConf
    {
        public uint dwID;
        public byte[] szProductName;
        public byte[] szIconDesc;
        public byte[] szIcon;
        /// <summary>Diamonds given each day while the card runs.</summary>
        public int iDiamondPresentNum;
        /// <summary>Format text of the days-left line, with {0} for the days.</summary>
        public byte[] szGetDesc;
        public byte[] szDetail;
        public int iPrice;
        /// <summary>With this many days left or fewer, the card can be bought again.</summary>
        public int iRebuyTime;
        /// <summary>Offset in seconds of the card's daily refresh.</summary>
        public int iRefreshTime;
    }

    /// <summary>The role's state of one month card.</summary>
    public class MonthCardDetail
    {
        public MonthCardConf stMonthCardConf;
        public uint dwRestDays;
        /// <summary>0 until today's diamonds are claimed.</summary>
        public byte chTodayGetFlag;
        /// <summary>When the card was bought; 0 if never.</summary>
        public ulong ullBuyTime;
    }

    /// <summary>CS_CMD_CS_MONTHCARD_DETAIL_REQ: the month cards of an activity.</summary>
    public class CSMonthCardDetailReq
    {
        public uint dwActID;
    }

    /// <summary>CS_CMD_CS_MONTHCARD_DETAIL_RES: the first iMonthCardNum entries are the cards.</summary>
    public class CSMonthCardDetailRes
    {
        public int iMonthCardNum;
        public MonthCardDetail[] astMonthCardDetailList;
    }

    /// <summary>CS_CMD_CS_MONTHCARD_GETPRESENT_REQ: claim today's diamonds of a card.</summary>
    public class CSMonthCardGetPresentReq
    {
        public uint dwId;
    }

    /// <summary>CS_CMD_CS_MONTHCARD_GETPRESENT_RES: the card claimed and the iAwardNum awards given.</summary>
    public class CSMonthCardGetPresentRes
    {
        public uint dwId;
        public int iAwardNum;
        public CommonRandomReward[] astAwardList;
    }

    /// <summary>Pushed by the server when a card's state changes.</summary>
    public class CSMonthCardNtf
    {
        public uint dwID;
        public uint dwRestDays;
        public byte chTodayGetFlag;
        public ulong ullBuyTime;
    }
}
