namespace PkgCS
{
    /// <summary>
    /// Upgrades a position of the current formation, spending the special item in place of the
    /// materials when bUseSpecialItem is 1.
    /// </summary>
    public class CSMatrixUpgradePosReq
    {
        public byte bPos;
        public byte bUseSpecialItem;
    }

    /// <summary>
    /// The reply to CSMatrixUpgradePosReq (iResult 0: the attempt was made): bState 1 upgraded, 0
    /// level kept, 2 failed; dwPosLevel is the position's level after it.
    /// </summary>
    public class CSMatrixUpgradePosRes
    {
        public int iResult;
        public byte bPos;
        public byte bState;
        public uint dwPosLevel;
    }
}
