namespace PkgData
{
    /// <summary>One row of the sigil (rune) table (Resources/Config/SigilData.txt).</summary>
    public class SigilData
    {
        public uint dwID;
        /// <summary>The rank; the border of a sigil's icon is coloured by it.</summary>
        public byte bRank;
    }
}
