namespace PkgData
{
    /// <summary>A row of the awakening main config: a key and its value.</summary>
    public class JuexingMainConf
    {
        public PkgCS.JUEXING_MAIN_CONTROL_DATA eKey;
        public uint dwValue;
    }
}

namespace PkgData
{
    /// <summary>
    /// What raising the awakening from level wLevel costs (Resources/Config/JuexingLevelConf): the
    /// bless that fills it, the gold or diamonds of one attempt, and the items it takes.
    /// </summary>
    public class JuexingLevelConf
    {
        public ushort wLevel;
        public uint dwMaxBless;
        public uint dwCostMoney;
        public uint dwCostDiamond;
        public JuexingCostItem[] astCostItem = new JuexingCostItem[0];
    }

    /// <summary>An item an awakening attempt takes, and how many.</summary>
    public class JuexingCostItem
    {
        public uint dwID;
        public uint dwNum;
    }

    /// <summary>An item the guild factory's awakening fusion takes (Resources/Config/JuexingFusionItems), and how many one fusion takes.</summary>
    public class JuexingFusionItems
    {
        public uint dwID;
        public uint dwNum;
    }

    /// <summary>
    /// What the guild factory's awakening fusion allows at one factory level
    /// (Resources/Config/JuexingFusion): fusions a day, and the contribution and gold one fusion costs.
    /// </summary>
    public class JuexingFusion
    {
        public uint dwFamilyBuildingLevel;
        public uint dwBaseTimesPerDay;
        public uint dwContributionCost;
        public uint dwMoneyCost;
    }

    /// <summary>
    /// The bonuses a character has at an awakening level (Resources/Config/JuexingBuff): by its
    /// character table ID (the form it was made with) and bRoleType (a Character.RoleType: 0 a
    /// teammate, 1 the leader).
    /// </summary>
    public class JuexingBuff
    {
        public uint dwCharacterID;
        public uint dwLevel;
        public byte bRoleType;
        public JuexingEffect[] astJuexingBuffList = new JuexingEffect[0];
    }

    /// <summary>
    /// One awakening bonus: a fight property (dwType, a BattleEnum.FightProType) raised by iVal
    /// (ten-thousandths for percentage properties).
    /// </summary>
    public class JuexingEffect
    {
        public uint dwType;
        public int iVal;
    }
}
