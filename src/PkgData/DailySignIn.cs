namespace PkgData
{
    /// <summary>
    /// The kind of a sign-in calendar (DailySignInConf.wType): a 7-day calendar that starts over
    /// each round; other values are one plain run of days.
    /// </summary>
    public enum DailySignInType
    {
        DSIT_RETURN_7_DAY_NORMAL = 1
    }

    /// <summary>A row of the sign-in calendar table (Resources/Config/DailySignInConf): its kind and texts.</summary>
    public class DailySignInConf
    {
        public uint dwID;
        /// <summary>A DailySignInType value.</summary>
        public ushort wType;
        public byte[] szTip;
        public byte[] szRule1;
        public byte[] szRule2;
        public byte[] szRule3;
    }

    /// <summary>
    /// A row of the sign-in award table (Resources/Config/DailySignInAwardConf): the awards of one
    /// day (counted from 1) of a calendar.
    /// </summary>
    public class DailySignInAwardConf
    {
        public uint dwSignInID;
        public uint dwDay;
        public CommAwardInfo[] astAward = new CommAwardInfo[0];
    }
}
