namespace PkgCS
{
    /// <summary>CS_CMD_MAIL_LIST_REQ: the player's mail.</summary>
    public class CSMailListReq
    {
    }

    /// <summary>CS_CMD_MAIL_LIST_RES: the player's mail; iResult 0 or an error code.</summary>
    public class CSMailListRes
    {
        public int iResult;
        public CSMailInfo[] astMail = new CSMailInfo[0];
    }

    /// <summary>One mail: its id, and whether it still holds items to take (bGetable not 0).</summary>
    public class CSMailInfo
    {
        public ulong ullMailID;
        public byte bGetable;
    }
}
