namespace PkgCS
{
    /// <summary>CSCMD_DAILY_SIGN_IN_INFO_REQ: where the role stands in one sign-in calendar.</summary>
    public class CSDailySignInInfoReq
    {
        public uint dwSignInID;
    }

    /// <summary>
    /// The days the role has signed in a calendar, and whether it may sign today (1) or has
    /// signed already (0).
    /// </summary>
    public class CSDailySignInInfoRes
    {
        public int iResult;
        public uint dwSignInID;
        public uint dwSignCount;
        public byte bCanSign;
    }

    /// <summary>CSCMD_DAILY_SIGN_IN_REQ: sign in today in one calendar.</summary>
    public class CSDailySignInReq
    {
        public uint dwSignInID;
    }

    /// <summary>Reply to a sign-in: 0 with the calendar's new state, or an error code.</summary>
    public class CSDailySignInRes
    {
        public int iResult;
        public uint dwSignInID;
        public uint dwSignCount;
        public byte bCanSign;
    }
}
