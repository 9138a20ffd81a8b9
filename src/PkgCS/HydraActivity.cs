namespace PkgCS
{
    /// <summary>The server's data of one activity.</summary>
    public class HydraActivityData
    {
        public uint dwActID;
        /// <summary>The kind of activity (ActivityManager.MonthCardType ...), which picks its logic and panel.</summary>
        public uint dwActType;
        /// <summary>The name on the activity's button (UTF-8 bytes).</summary>
        public byte[] szActName;
    }

    /// <summary>One activity as the server lists it.</summary>
    public class HydraActivityInfo
    {
        public HydraActivityData stHydraActivityData;
    }

    /// <summary>CSCMD_ACTIVITY_LIST_REQ: the activities that run now.</summary>
    public class CSActivityListReq
    {
    }

    /// <summary>CSCMD_ACTIVITY_LIST_RES: 0 and the activities, or an error code.</summary>
    public class CSActivityListRes
    {
        public int iResult;
        public HydraActivityInfo[] astActivityList = new HydraActivityInfo[0];
    }
}
