namespace PkgCS
{
    /// <summary>CSCMDC106 (also sent as CMD_ROLE_LOGIN_REQ): log in with one of the account's roles.</summary>
    public class CSPlayerRoleLoginReq
    {
        public ulong ullHeroID;
        /// <summary>Filled by OnlineModule.ConstuctBattleInfo.</summary>
        public CSBattleSvrInfo stBattleSvrInfo = new CSBattleSvrInfo();
    }

    /// <summary>
    /// Where the client reaches the battle server; OnlineModule.ConstuctBattleInfo fills it, and
    /// its members come with that code.
    /// </summary>
    public class CSBattleSvrInfo
    {
        /// <summary>UTF-8, zero-terminated.</summary>
        public byte[] szIP;
        /// <summary>UTF-8, zero-terminated.</summary>
        public byte[] szPort;
    }

    /// <summary>CSCMDC107: the logged-in role's state, read by every system when the login succeeds.</summary>
    public class CSPlayerRoleLoginRes
    {
        /// <summary>1 once the newbie dungeon is done.</summary>
        public byte bHasPassNewBieDongeoun;
        public ushort wReNameTimes;
        public byte bIsFirstTimeLoginToday;
        /// <summary>Portrait URL, UTF-8, zero-terminated.</summary>
        public byte[] szPortrait;
        public uint dwCurSkillCount;
        public uint dwUsedSkillCount;
        public ushort wHeart;
        public ushort wTicket;
        public CSAqIdipData stAqIdipData = new CSAqIdipData();
        public RoleAttrPile stRoleInfo = new RoleAttrPile();
        public CSPetSkill stPetSkill = new CSPetSkill();
        public CSSummonBeastList stSummonBeastList = new CSSummonBeastList();
        public CSPutOnRuneInfoList stCSPutOnRuneInfoList = new CSPutOnRuneInfoList();
        /// <summary>Seconds since 1970.</summary>
        public uint dwLastLoginTime;
        public CSRoleJuexingList stRoleJuexingList = new CSRoleJuexingList();
        public uint dwCanUseJuexingDiamondCount;
        /// <summary>1 or more while the limited-time draw is open.</summary>
        public byte bSweepstakesFuncOpen;
        public ushort wSweepstakesLeftCount;
        public ulong ullSweepstakesEndTimes;
        /// <summary>Seconds since 1970.</summary>
        public uint dwRoleCreateTime;
        public uint dwVipLevel;
        public uint dwFusionPoint;
        /// <summary>Today's fusion recipe exchanges, by recipe quality (the index).</summary>
        public uint[] adwRecipeExchangeTimes = new uint[0];
    }

    /// <summary>Read by IdipMgr.OnLoginFinish; its members come with that code.</summary>
    public class CSAqIdipData
    {
    }

    /// <summary>The role's attributes, one entry a character (the leader and its teammates).</summary>
    public class RoleAttrPile
    {
        /// <summary>How many entries of astInfo are filled.</summary>
        public uint dwNum;
        public RoleAttrInfo[] astInfo = new RoleAttrInfo[0];
    }

    /// <summary>
    /// One entry of RoleAttrPile.astInfo, read by CharacterManager.RefreshEquipmentAndMagicWeapon
    /// and SummonBeastManager.SetCurrentSummonBeast; its members come with that code.
    /// </summary>
    public class RoleAttrInfo
    {
        /// <summary>Whose entry it is (the role ID, or the teammate's code).</summary>
        public ulong ullRoleID;
        /// <summary>The character table ID of a teammate.</summary>
        public uint dwResID;
        public uint dwLevel;
        /// <summary>The portrait frame it shows.</summary>
        public uint dwFrameIconID;
        /// <summary>The equipment it wears (0: empty slot).</summary>
        public uint[] adwEquipID = new uint[0];
        /// <summary>The summon beast following this character (0: none).</summary>
        public uint dwSummonBeastID;
        /// <summary>The leader's gold and diamonds (in the leader's entry).</summary>
        public uint dwMoney;
        public uint dwDiamond;
    }

    /// <summary>Read by CharacterManager.InitTeammatesSkills; its members come with that code.</summary>
    public class CSPetSkill
    {
        public CSPetSkillInfo[] astSkill = new CSPetSkillInfo[0];
    }

    /// <summary>A skill a teammate has learnt.</summary>
    public class CSPetSkillInfo
    {
        /// <summary>The teammate's code.</summary>
        public ulong ullPetID;
        public uint dwSkillID;
        public uint dwLevel;
    }

    public class CSSummonBeastList
    {
        public CSSummonBeastInfo[] astInfo = new CSSummonBeastInfo[0];
    }

    /// <summary>
    /// A summon beast the player owns: its level, the levels given for diamonds today, and today's
    /// use of its active skill (uses, and when its cooldown ends in server seconds).
    /// </summary>
    public class CSSummonBeastInfo
    {
        public uint dwSummonBeastID;
        public uint dwLevel;
        public uint dwDiamondStrengthTime;
        public uint dwSkillUseCount;
        public ulong ullSkillCDEndTime;
    }

    /// <summary>Read by RuneMgr.InitPutOnRune; its members come with that code.</summary>
    public class CSPutOnRuneInfoList
    {
    }

    /// <summary>The awakening of each role: the first wRoleLens entries of astRoles count.</summary>
    public class CSRoleJuexingList
    {
        public ushort wRoleLens;
        public CSJuexingDetail[] astRoles = new CSJuexingDetail[0];
    }

    public class CSJuexingDetail
    {
        public ulong ullRoleID;
        public ushort wJuexingLevel;
        public uint dwBlessVal;
    }
}
