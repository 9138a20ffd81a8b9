/// <summary>The fight engine's settings (speeds are multipliers, percents fractions).</summary>
public class UFEConfig
{
    /// <summary>The gank (team attack) settings.</summary>
    public class GankOptions
    {
        public uint gkNormalGankCost;
        public uint gkNewbieDungeonGankCost;
        /// <summary>The cost in the fight being fought (BattleState sets it from one of the two above).</summary>
        public uint gkGankCost;
        /// <summary>Seconds.</summary>
        public float gkDuration;
        public float crystalDropBonusPercent;
        public float subSkillCDPercent;
        public float gkRageBonusPercent;
        public float atbSpeedBonusPercent;
        public uint gkNormalFactorWeight0;
        public uint gkFactorWeight1;
        public uint gkFactorWeight2;
        public uint gkNewbieDungeonWeight0;
        public bool gankUnlimited;
        public bool clearAllCD;
    }

    public class RageOptions
    {
        /// <summary>The rage each RageAddFact adds.</summary>
        public float[] addRage = new float[System.Enum.GetValues(typeof(RageAddFact)).Length];
        public bool showRageLog;
    }

    /// <summary>How the screen looks in bullet time.</summary>
    public class BulletTimeOptions
    {
        public float desaturateFactor;
        public float brightness;
    }

    public GankOptions gankOptions = new GankOptions();
    public RageOptions rageOptions = new RageOptions();
    public BulletTimeOptions BulletTimeInfo = new BulletTimeOptions();
    public int normalSummonBeastCost;
    public int newbieDungeonSummonBeastCost;
    /// <summary>The summon beast's crystal cost in the fight being fought (BattleState sets it from one of the two above).</summary>
    public int QTESummonBeastCost;
    public bool DisplayFPS;
    public int ATBGaugueMax;
    public float FastFightSpeed = 1f;
    public float AutoFightSpeed = 1f;
    public float NormalDungeonFightSpeed = 1f;
    public float ArenaDungeonFightSpeed = 1f;
    public float PVPTrialDungeonFightSpeed = 1f;
    public float TrialDungeonFightSpeed = 1f;
    public float TrialActivityDungeonFightSpeed = 1f;
    public float AnimalDungeonFightSpeed = 1f;
    public float WorldBossDungeonFightSpeed = 1f;
    public float DailyActivityDungeonFightSpeed = 1f;
}
