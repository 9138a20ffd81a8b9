namespace PkgData
{
    /// <summary>
    /// A summon beast row of the config table (Resources/Config/SummonBeastData): its name, look,
    /// quality, the unlock that opens it, its skills and the passive buffs it gives.
    /// </summary>
    public class SummonBeastData
    {
        public uint dwID;
        /// <summary>UTF-8.</summary>
        public byte[] szName;
        /// <summary>UTF-8.</summary>
        public byte[] szDesc;
        /// <summary>Name of the icon texture (UIResourcesPool.GetItemTexture), UTF-8.</summary>
        public byte[] szIcon;
        public ushort wQuality;
        /// <summary>A PkgCS.UNLOCK_ID_MACRO: the beast can be summoned once it is unlocked.</summary>
        public uint dwUnlockID;
        /// <summary>How many times a day its active skill may be used.</summary>
        public uint dwSkillDailyCount;
        /// <summary>Its skills, the active one first (see SummonBeastSkill).</summary>
        public uint[] adwSkillID = new uint[0];
        public SummonBeastBufItem[] astBuf = new SummonBeastBufItem[0];
    }

    /// <summary>
    /// A passive buff of a summon beast: a fight property raised by dwValue, plus dwLevelAddition for
    /// each level above 1 (wValueType 0: a plain number, a rate in hundredths of a percent for rate
    /// properties; otherwise always hundredths of a percent).
    /// </summary>
    public class SummonBeastBufItem
    {
        /// <summary>UTF-8.</summary>
        public byte[] szName;
        /// <summary>A BattleEnum.FightProType; 0 for an empty entry.</summary>
        public ushort wFightProp;
        public ushort wValueType;
        public uint dwValue;
        public uint dwLevelAddition;
    }

    /// <summary>
    /// A row of the summon beast creature table (Resources/Config/SummonBeastCreature): the creature
    /// of a beast (wID, the beast's id) and the talk line it says in the hall (0: none).
    /// </summary>
    public class SummonBeastCreature
    {
        public ushort wID;
        public uint dwTalkID;
    }

    /// <summary>A skill of a summon beast (Resources/Config/SummonBeastSkill).</summary>
    public class SummonBeastSkill
    {
        public uint dwID;
        /// <summary>UTF-8.</summary>
        public byte[] szName;
        /// <summary>UTF-8.</summary>
        public byte[] szDesc;
        /// <summary>Texture under Icon/Skill/, UTF-8.</summary>
        public byte[] szIcon;
    }

    /// <summary>
    /// What reaching a level of a summon beast costs (Resources/Config/SummonBeastUpgrade): the
    /// fragments and the gold. Level 1 is the cost of summoning it.
    /// </summary>
    public class SummonBeastUpgrade
    {
        public uint dwSummonBeastID;
        public uint dwLevel;
        public uint dwCostMoney;
        public SummonBeastFragmentItem[] astFragment = new SummonBeastFragmentItem[0];
    }

    /// <summary>A fragment a summon beast level costs: the fragment's item id and how many.</summary>
    public class SummonBeastFragmentItem
    {
        public uint dwID;
        public uint dwNum;
    }

    /// <summary>
    /// The price of the dwTimes-th purchase of raid attempts in a day (Resources/Config/RobChancePurchase).
    /// </summary>
    public class RobChancePurchase
    {
        public uint dwTimes;
        public uint dwDiamondCost;
        public uint dwRobTimesGet;
    }
}
