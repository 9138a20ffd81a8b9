namespace PkgData
{
    /// <summary>
    /// A small monster of the team PvE map config: its monster id and the level fought against it.
    /// </summary>
    public class MonsterPro
    {
        public int iId;
        public int iLevelId;
    }
}
