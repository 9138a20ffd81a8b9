namespace PkgData
{
    /// <summary>
    /// One row of the hero combine table (Resources/Config/TeammateCombineData.txt): the hero that
    /// the fragments of an item make, and how many it takes.
    /// </summary>
    public class TeammateCombineData
    {
        /// <summary>The hero (CharacterData.wID).</summary>
        public uint wCharacterID;
        /// <summary>The fragment item (ItemType.IT_CHAR_PIECE).</summary>
        public uint wPieceID;
        public uint wPieceNum;
    }
}
