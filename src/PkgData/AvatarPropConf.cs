namespace PkgData
{
    /// <summary>
    /// One row of the avatar property table (Resources/Config/AvatarPropConf.txt): the stat bonuses
    /// an avatar item gives (AvatarItemData.proID names the row).
    /// </summary>
    public class AvatarPropConf
    {
        public uint dwID;
        /// <summary>How many of PropKay/PropValue count.</summary>
        public int iPropNum;
        /// <summary>The stats (BattleEnum.FightProType) and the amount each rises by.</summary>
        public ushort[] PropKay = new ushort[0];
        public ushort[] PropValue = new ushort[0];
    }
}
