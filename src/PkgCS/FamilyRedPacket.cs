namespace PkgCS
{
    /// <summary>Whether the player may open a guild red packet (CSFamilyRedPacketInfo.bSelfGetState).</summary>
    public enum FAMILY_RED_PACTET_GET_STATE
    {
        /// <summary>Not for the player (or expired); the countdown still shows.</summary>
        RED_PACTET_CANNOT_GET = 0,
        RED_PACTET_CAN_GET = 1,
        RED_PACTET_GETED = 2,
    }

    /// <summary>
    /// A red packet sent in the guild: its code, kind (CSFamilyRedPacketData.dwID), sender, when it
    /// was sent and expires (seconds since 1970), how many members it was sent to, and the player's
    /// FAMILY_RED_PACTET_GET_STATE.
    /// </summary>
    public class CSFamilyRedPacketInfo
    {
        public ulong ullRedPacketCode;
        public ushort wRedPacketID;
        public byte[] szSenderName;
        public ulong ullSendTime;
        public ulong ullExpireTime;
        public ushort wTargetCount;
        public byte bSelfGetState;
    }

    /// <summary>CS_CMD_FAMILY_RED_PACKET_LIST_REQ: the guild's red packets.</summary>
    public class CSFamilyRedPacketListReq
    {
    }

    /// <summary>CS_CMD_FAMILY_RED_PACKET_LIST_RES: the first wCount of astInfo are the guild's red packets.</summary>
    public class CSFamilyRedPacketListRes
    {
        public ushort wCount;
        public CSFamilyRedPacketInfo[] astInfo = new CSFamilyRedPacketInfo[0];
    }

    /// <summary>CS_CMD_FAMILY_SEND_RED_PACKET_INFO_REQ: how many of each kind the player has sent today.</summary>
    public class CSFamilySendRedPacketInfoReq
    {
    }

    /// <summary>CS_CMD_FAMILY_SEND_RED_PACKET_INFO_RES: the first wCount of astInfo are the kinds sent today.</summary>
    public class CSFamilySendRedPacketInfoRes
    {
        public ushort wCount;
        public CSFamilyMemberSendRedPacketInfo[] astInfo = new CSFamilyMemberSendRedPacketInfo[0];
    }

    /// <summary>How many times today the player has sent red packets of a kind.</summary>
    public class CSFamilyMemberSendRedPacketInfo
    {
        public ushort wRedPacketID;
        public byte bSendTimes;
    }

    /// <summary>The guild's red packet kinds (gift config): the first wCount of astInfo are used.</summary>
    public class CSFamilyRedPacketDataList
    {
        public ushort wCount;
        public CSFamilyRedPacketData[] astInfo = new CSFamilyRedPacketData[0];
    }

    /// <summary>CS_CMD_FAMILY_GIFT_DATA_REQ: the red packet kinds a member may send.</summary>
    public class CSFamilyRedPacketDataReq
    {
    }

    /// <summary>CS_CMD_FAMILY_GIFT_DATA_RES: the red packet kinds.</summary>
    public class CSFamilyRedPacketDataRes
    {
        public CSFamilyRedPacketDataList stInfo = new CSFamilyRedPacketDataList();
    }

    /// <summary>CS_CMD_FAMILY_GIFT_DATA_NTF: the red packet kinds changed; stInfo replaces them all.</summary>
    public class CSFamilyRedPacketDataNtf
    {
        public CSFamilyRedPacketDataList stInfo = new CSFamilyRedPacketDataList();
    }

    /// <summary>
    /// CS_CMD_FAMILY_SEND_RED_PACKET_REQ: send wTargetCount packets of a kind for dwDiamondCost
    /// diamonds, to every member (bIsAllTarget 1) or to the role ids in Target (at most 90).
    /// </summary>
    public class CSFamilySendRedPacketReq
    {
        public ushort wRedPacketID;
        public uint dwDiamondCost;
        public byte bIsAllTarget;
        public ushort wTargetCount;
        public ulong[] Target = new ulong[90];
    }

    /// <summary>CS_CMD_FAMILY_SEND_RED_PACKET_RES: 0 or an error code, and the kind sent.</summary>
    public class CSFamilySendRedPacketRes
    {
        public int iResult;
        public ushort wRedPacketID;
    }

    /// <summary>CS_CMD_FAMILY_GET_RED_PACKET_REQ: open the red packet with this code.</summary>
    public class CSFamilyGetRedPacketReq
    {
        public ulong ullRedPacketCode;
    }

    /// <summary>CS_CMD_FAMILY_GET_RED_PACKET_RES: 0 or an error code, the packet opened and its kind.</summary>
    public class CSFamilyGetRedPacketRes
    {
        public int iResult;
        public ulong ullRedPacketCode;
        public uint dwRedPacketID;
    }

    /// <summary>CS_CMD_FAMILY_RED_PACKET_CHANGE_NTF: the guild's red packets changed; the list is asked for again.</summary>
    public class CSFamilyRedPacketChangeNtf
    {
    }
}
