namespace PkgData
{
    /// <summary>A profession, numbered as RoleProfession.bProfession and CharacterData.bProfession.</summary>
    public enum CharacterProfessionType
    {
        TYPE_WARRIOR = 1,
        TYPE_RANGER = 2,
        TYPE_PRIEST = 3,
        TYPE_MAGE = 4,
        TYPE_SWORDSMAN = 5,
    }

    /// <summary>One row of the character table (Resources/Config/CharacterData.txt).</summary>
    public class CharacterData
    {
        public uint wID;
        /// <summary>UTF-8.</summary>
        public byte[] szName;
        /// <summary>A CharacterProfessionType.</summary>
        public byte bProfession;
        /// <summary>The quality a hero of this row has when it is won (1: the lowest).</summary>
        public byte bQuality;
        /// <summary>The model folder under Prefabs/Entity; its first letter names the role icons.</summary>
        public string PrefabName;
        /// <summary>The asset bundle of the model, UTF-8.</summary>
        public byte[] szAssetBundle;
        /// <summary>
        /// Its own properties: the property (a BattleEnum.FightProType number), its value at level 1
        /// and its gain each level, index for index.
        /// </summary>
        public uint[] PropType = new uint[0];
        public uint[] PropBase = new uint[0];
        public uint[] PropGrow = new uint[0];
        /// <summary>The advance equipment row (AwakeEquipmentConfigData.dwID) of each advance stage, from stage 0.</summary>
        public uint[] AwakeID = new uint[0];
    }

    /// <summary>One stage of a profession: the character it shows and its weapons and clothes.</summary>
    public class RoleProfessionPhase
    {
        public ushort wCharacterID;
        public ushort wLeftWeapon;
        public ushort wRightWeapon;
        public ushort wClothID;
    }

    /// <summary>One row of the profession table (Resources/Config/RoleProfession.txt): a class a new role can take.</summary>
    public class RoleProfession
    {
        public byte bID;
        /// <summary>A CharacterProfessionType.</summary>
        public byte bProfession;
        public byte bSex;
        public byte bBodyID;
        /// <summary>The model folder under Prefabs/Entity.</summary>
        public string wPrefab;
        /// <summary>UTF-8.</summary>
        public byte[] szCreateSceneCameraParam;
        /// <summary>UTF-8.</summary>
        public byte[] szCreateModelName;
        public RoleProfessionPhase[] astPhases = new RoleProfessionPhase[0];
        /// <summary>The look of the profession once awakened (its clothes: wClothID).</summary>
        public RoleProfessionPhase stJuexing = new RoleProfessionPhase();
        /// <summary>The ratings shown on the create screen, 0-100.</summary>
        public byte bAttack;
        public byte bMagic;
        public byte bHP;
        public byte bSpeed;
    }
}
