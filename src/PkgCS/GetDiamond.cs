namespace PkgCS
{
    /// <summary>The reply to CMD_GET_DIAMOND_REQ: the player's diamonds now (0 is success).</summary>
    public class CSGetDiamondRes
    {
        public int iResult;
        public int iDiamond;
    }
}
