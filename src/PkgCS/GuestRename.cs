namespace PkgCS
{
    /// <summary>CSCMDID_CHANGE_GUEST_NAME_REQ: the name a guest account takes.</summary>
    public class CSChangeGuestNameReq
    {
        /// <summary>UTF-8, zero-terminated.</summary>
        public byte[] szRoleName;
    }

    /// <summary>CSCMDID_CHANGE_GUEST_NAME_RES: 0, or an ERR_CHANGE_GUEST_NAME_RESULT value.</summary>
    public class CSChangeGuestNameRes
    {
        public int iResult;
    }

    public enum ERR_CHANGE_GUEST_NAME_RESULT
    {
        ERR_GUEST_MIGRATION_DUOLICATENAME = 1,
        ERR_GUEST_MIGRATION_SAMENAME = 2,
        ERR_GUEST_MIGRATION_INVALIDNAME = 3
    }
}
