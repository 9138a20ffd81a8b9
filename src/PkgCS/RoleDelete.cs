namespace PkgCS
{
    /// <summary>CSCMDC108: delete a role.</summary>
    public class CSDelRoleReq
    {
        public ulong ullRoleID;
    }

    /// <summary>CSCMDC109: 0, or the error code shown in the failure tip.</summary>
    public class CSDelRoleRes
    {
        public int iResult;
    }
}
