namespace PkgData
{
    /// <summary>One row of the dungeon table (Resources/Config/DungeonInfo.txt): where a dungeon sits.</summary>
    public class DungeonInfo
    {
        public ushort wID;
        /// <summary>The area (chapter) of the dungeon.</summary>
        public ushort wArea;
        /// <summary>Its group in the area and its place in the group.</summary>
        public byte bGroup;
        public byte bGroupIndex;
        public byte bDifficulty;
        /// <summary>UTF-8.</summary>
        public byte[] szDisplayName;
    }
}
