namespace PkgCS
{
    /// <summary>Lays a saved formation (iMatrixSaveDataIndex) out in another formation type.</summary>
    public class CSMatrixSwitchTypeReq
    {
        public int iMatrixSaveDataIndex;
        public int iMatrixType;
    }

    /// <summary>The reply to CSMatrixSwitchTypeReq (iResult 0: switched).</summary>
    public class CSMatrixSwitchTypeRes
    {
        public int iResult;
    }

    /// <summary>Unlocks a formation type, paying its price (MatrixType bUnlockType 2 gold, 3 diamonds).</summary>
    public class CSMatrixUnlockReq
    {
        public int iMatrixType;
    }

    /// <summary>The reply to CSMatrixUnlockReq (iResult 0: unlocked; 10900: the player may not do this now).</summary>
    public class CSMatrixUnlockRes
    {
        public int iResult;
        public int iMatrixType;
    }
}
