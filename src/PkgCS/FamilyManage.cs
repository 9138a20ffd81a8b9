namespace PkgCS
{
    /// <summary>CS_CMD_FAMILY_ZIJIAN_INFO_REQ: who volunteers to lead my guild, and until when.</summary>
    public class CSFamilyZijianInfoReq
    {
    }

    /// <summary>
    /// CS_CMD_FAMILY_ZIJIAN_INFO_RES: the volunteer, the leader, and when the volunteer takes over
    /// unless rejected (seconds since 1970); iResult 0 or an error code.
    /// </summary>
    public class CSFamilyZijianInfoRes
    {
        public int iResult;
        public byte[] szZijianName = new byte[0];
        public byte[] szOwnerName = new byte[0];
        public ulong ullTime;
    }

    /// <summary>CS_CMD_FAMILY_REJECT_ZIJIAN_REQ: the leader turns the volunteer down.</summary>
    public class CSFamilyRejectZijianReq
    {
    }

    /// <summary>CS_CMD_FAMILY_REJECT_ZIJIAN_RES: 0 or an error code.</summary>
    public class CSFamilyRejectZijianRes
    {
        public int iResult;
    }

    /// <summary>CS_CMD_FAMILY_UPGRADE_REQ: raise my guild to dwLevel (paid with guild money and construction power).</summary>
    public class CSFamilyUpgradeReq
    {
        public uint dwLevel;
    }

    /// <summary>CS_CMD_FAMILY_UPGRADE_RES: 0 or an error code.</summary>
    public class CSFamilyUpgradeRes
    {
        public int iResult;
    }

    /// <summary>CS_CMD_FAMILY_LEAVE_REQ: the player leaves the guild.</summary>
    public class CSFamilyLeaveReq
    {
    }

    /// <summary>CS_CMD_FAMILY_LEAVE_RES: 0 or an error code.</summary>
    public class CSFamilyLeaveRes
    {
        public int iResult;
    }
}
