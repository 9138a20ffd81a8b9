using tsf4g_tdr_csharp;

namespace PkgCS
{
    /// <summary>A point on a map's ground, in thousandths of a unit.</summary>
    public class V2DPoint
    {
        public int x;
        public int z;
    }

    /// <summary>
    /// CS_CMD_UPDATEPOS_NTF: another player on the guild map moved. It comes often, so it is also
    /// read straight from the package bytes (unpack, see FamilyMapManager.UnpackMoveNtf).
    /// </summary>
    public class CSUpdatePosNtf
    {
        public ulong ullRoleID;
        public V2DPoint stPos = new V2DPoint();
        /// <summary>The facing around y, in thousandths of a degree.</summary>
        public int iEulerAngles;

        /// <summary>Reads role id (8 bytes), x, z and facing (4 bytes each), in network byte order.</summary>
        public TdrError.ErrorType unpack(ref TdrReadBuf srcBuf, uint cutVer)
        {
            TdrError.ErrorType result = srcBuf.readUInt64(ref ullRoleID);
            if (result == TdrError.ErrorType.TDR_NO_ERROR)
            {
                result = srcBuf.readInt32(ref stPos.x);
            }
            if (result == TdrError.ErrorType.TDR_NO_ERROR)
            {
                result = srcBuf.readInt32(ref stPos.z);
            }
            if (result == TdrError.ErrorType.TDR_NO_ERROR)
            {
                result = srcBuf.readInt32(ref iEulerAngles);
            }
            return result;
        }
    }

    /// <summary>
    /// CS_CMD_DANCE_REWARD_NTF: a reward of the guild dance. bShowType 3 is the final reward;
    /// nUsedAwardCount of nTotalAwardCount rewards are given out so far.
    /// </summary>
    public class CSDanceRewardNtf
    {
        public int iResult;
        public byte bShowType;
        public int iAwardNum;
        public CommonRandomReward[] astAwardList = new CommonRandomReward[0];
        public short nTotalAwardCount;
        public short nUsedAwardCount;
    }
}
