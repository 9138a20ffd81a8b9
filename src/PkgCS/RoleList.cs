namespace PkgCS
{
    /// <summary>CSCMDC104: the roles of the signed-in account.</summary>
    public class CSPlayerRoleListReq
    {
        /// <summary>UTF-8, zero-terminated.</summary>
        public byte[] szOpenID;
    }

    /// <summary>
    /// CSCMDC105: 0 and the account's roles, or an error code. A guest account that must choose
    /// a name first gets bGuestNeedRename set.
    /// </summary>
    public class CSPlayerRoleListRes
    {
        public int iResult;
        public byte bGuestNeedRename;
        public CSRoleBrief[] astRoleList = new CSRoleBrief[0];
    }

    /// <summary>One role of the account: what CMD_CREATETROLE_RES gives for a new role, and its name.</summary>
    public class CSRoleBrief
    {
        public ulong ullRoleID;
        /// <summary>UTF-8, zero-terminated.</summary>
        public byte[] szRoleName;
        public ushort wLevel;
        public uint dwExp;
        public uint dwResJobID;
    }
}
