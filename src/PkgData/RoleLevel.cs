namespace PkgData
{
    /// <summary>One row of the leader level table (Resources/Config/RoleLevelConf.txt).</summary>
    public class RoleLevelConf
    {
        public ushort wLevel;
        /// <summary>The experience that takes a leader of this level to the next one.</summary>
        public uint dwExp;
    }
}
