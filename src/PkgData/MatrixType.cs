namespace PkgData
{
    /// <summary>
    /// A formation (matrix) type row of the config table: its id, name, and how it is unlocked
    /// (bUnlockType 1 and 4 explain a requirement, 2 costs gold and 3 diamonds, dwUnlockParam being
    /// the amount or, for 4, a dungeon id).
    /// </summary>
    public class MatrixType
    {
        public uint dwID;
        public byte[] szName;
        public byte bUnlockType;
        public uint dwUnlockParam;
    }
}
