namespace PkgData
{
    /// <summary>
    /// A row of the unlock table (Config/UnlockConf): what unlocks a function. wType 1: the leader
    /// reaches level Param[0]; wType 2: the dungeon Param[0] is cleared (won with a star).
    /// szTip is the text telling the player how to unlock it.
    /// </summary>
    public class UnlockConf
    {
        public uint dwID;
        public ushort wType;
        public uint[] Param = new uint[0];
        public byte[] szTip = new byte[0];
    }
}
