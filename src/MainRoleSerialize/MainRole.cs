namespace MainRoleSerialize
{
    /// <summary>
    /// One role of the account as the choose-role screen keeps it: its ID, name, level, character
    /// and look.
    /// </summary>
    public class MainRole
    {
        public ulong Code;
        public string RoleName;
        public uint RoleLevel;
        public uint RoleExp;
        /// <summary>The character (job) ID.</summary>
        public uint CharacterID;
        /// <summary>The model folder under Prefabs/Entity.</summary>
        public string PrefabName;
        public AvatarInfo avtInfo;
        /// <summary>The stage of its profession, from 1.</summary>
        public uint RolePhase = 1;
        public uint RoleMoney;
        public uint Diamond;
        public uint AdvancedPt;
        /// <summary>The skills it starts with.</summary>
        public SkillConfig[] selectedSkillIdList;
        /// <summary>The awakening level.</summary>
        public uint JuexingLevel;
        /// <summary>The quality of its guild wing (0: none).</summary>
        public uint familyWingQuality;
        /// <summary>Nonzero: the guild wing is shown.</summary>
        public byte isShowFamilyWing;
        /// <summary>The preview model of a profession on the create screen (CreateRoleScene.roleData role name).</summary>
        public string createModleName;
        /// <summary>The create screen's camera move: 14 ';'-separated floats (start position and rotation, end position and rotation).</summary>
        public string createSceneCameraParam;

        /// <summary>An awakened role shows its awakened look.</summary>
        public bool UseJuexingAvt()
        {
            return JuexingLevel > 0;
        }
    }
}
