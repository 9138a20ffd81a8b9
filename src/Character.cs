using Assets.Scripts.Common;
using System.Collections.Generic;
using PkgData;

/// <summary>
/// A hero as the game shows it: the account's leader (a role) or a teammate, with its table data
/// and its look. As goods (an award) it is one hero of its table ID.
/// </summary>
public class Character : BaseGoods
{
    /// <summary>The role ID (0 for a character that is not a role).</summary>
    public ulong code;
    /// <summary>The role ID under the name the guild screens use; the same value as code.</summary>
    public ulong mCode
    {
        get { return code; }
    }
    public uint Level;
    /// <summary>The experience gathered toward the next level (CharacterManager.AddExp).</summary>
    public uint Exp;
    public uint Star;
    public ushort Quality = 1;
    /// <summary>The awakening level.</summary>
    public uint JuexingLevel;
    /// <summary>The advance (awake) stage: the index into data.AwakeID of its equipment slots.</summary>
    public uint awakeLevel;
    /// <summary>The blessing gathered toward the next awakening level.</summary>
    public uint JuexingBless;
    /// <summary>Skill points it has, and how many of them are spent.</summary>
    public uint SkillCost;
    public uint UseSkillCost;
    /// <summary>The equipment it wears.</summary>
    public ListView<Equipment> EquipmentList = new ListView<Equipment>();
    /// <summary>The avatar items its look is made of (set by SetAvatarProperty).</summary>
    public ListView<uint> avatarItemIds = new ListView<uint>();
    /// <summary>The stage of its profession, from 1 (RoleProfession.astPhases[Phase - 1]).</summary>
    public int Phase = 1;
    public CharacterData data;
    public RoleProfession professionData;
    /// <summary>The look it wears now.</summary>
    public AvatarInfo avtInfo;
    /// <summary>
    /// The look it is shown in: a copy of avtInfo that previews and try-ons change (null: avtInfo
    /// is shown).
    /// </summary>
    public AvatarInfo currentAvtInfo;
    /// <summary>The skills it has learnt (null: not known).</summary>
    public ListView<Skill> SkillList;
    /// <summary>Its chosen look is shown (false: the plain look of its profession).</summary>
    public bool showAvt = true;
    /// <summary>The look it was created with.</summary>
    public AvatarInfo originalAvtInfo;

    /// <summary>What a character is: a teammate hero, or the player's own leader (avatar).</summary>
    public enum RoleType
    {
        HERO,
        AVATAR
    }

    public RoleType roleType = RoleType.HERO;

    /// <summary>A change of the character (see onCharacterFightValueChange).</summary>
    public delegate void CharacterEvent();

    /// <summary>Called when its fight value may have changed (its equipment or look changed).</summary>
    public CharacterEvent onCharacterFightValueChange;

    /// <summary>Called with the old and the new fight value when its fight value rose.</summary>
    public event System.Action<uint, uint> onCharacterRoleFightValueIncrease;

    /// <summary>Its fight value as last summed (GetTotalFightValue(true)); screens may set a preview value.</summary>
    public uint totalFightValue;

    /// <summary>totalFightValue before avatar items were tried on (restored when they are not bought).</summary>
    public uint m_totalFightValueWithoutTryOn;

    /// <summary>The part tried on in each avatar slot (by PkgCS.AvatarPartType; 0: none, the worn part counts).</summary>
    public int[] tryOnPartID = new int[(int)CharAvatarPos.ECOUNT];

    /// <summary>The avatar items tried on (tryOnPartID), one for each slot that has one the table knows.</summary>
    public ListView<AvatarItemData> tryOnAvatarInfo
    {
        get
        {
            ListView<AvatarItemData> list = new ListView<AvatarItemData>();
            for (int i = 0; i < tryOnPartID.Length; i++)
            {
                if (tryOnPartID[i] == 0)
                {
                    continue;
                }
                AvatarItemData item = Singleton<AvatarDataManager>.GetInstance().GetAvatarItemData((PkgCS.AvatarPartType)i, tryOnPartID[i], this);
                if (item != null)
                {
                    list.Add(item);
                }
            }
            return list;
        }
    }

    /// <summary>What its equipment adds to each property (see ResetEquipmentValue).</summary>
    private Dictionary<BattleEnum.FightProType, float> mEquipmentValues = new Dictionary<BattleEnum.FightProType, float>();

    /// <summary>A blank character; its creator fills the fields.</summary>
    /// <summary>The table ID the character was made with (its form before awakening; awakening keeps it).</summary>
    public uint originalID
    {
        get { return id; }
    }

    public Character()
    {
        goodsType = GoodsType.CHARACTER;
        num = 1;
    }

    /// <summary>
    /// A character of table row id (its name, icon and profession from the table) at that level,
    /// quality, profession stage and awakening; avtInfo is its look (null: none).
    /// </summary>
    public Character(uint id, uint level = 1, ushort quality = 1, AvatarInfo avtInfo = null, uint phase = 1, uint juexingLevel = 0)
        : this()
    {
        this.id = id;
        data = Singleton<CharacterDataManager>.GetInstance().GetCharacterData(id);
        if (data != null)
        {
            name = StringHelper.BytesToString(data.szName);
            icon = data.PrefabName;
            professionData = Singleton<CharacterDataManager>.GetInstance().GetProfession(data.bProfession);
        }
        Level = level;
        Quality = quality;
        Phase = (int)phase;
        JuexingLevel = juexingLevel;
        this.avtInfo = avtInfo;
        originalAvtInfo = avtInfo;
        currentAvtInfo = avtInfo == null ? null : avtInfo.Clone();
        totalFightValue = GetTotalFightValue(true);
    }

    public override uint GetQuality()
    {
        return Quality;
    }

    /// <summary>The quality as the stars it shows (quality 3: three stars).</summary>
    public ushort QualityType
    {
        get { return Quality; }
    }

    /// <summary>Its head icon (UIResourcesPool.GetHeadTexture of icon).</summary>
    public override UnityEngine.Texture GetIconTextrue()
    {
        return Assets.Scripts.Common.MonoSingleton<UIResourcesPool>.GetInstance().GetHeadTexture(icon);
    }

    public CharacterProfessionType ProfessionType
    {
        get { return data == null ? 0 : (CharacterProfessionType)data.bProfession; }
    }

    /// <summary>Its model prefab in Resources (Prefabs/Entity/&lt;model folder&gt;/Actor); empty without table data.</summary>
    public string PrefabPath
    {
        get { return data == null ? string.Empty : string.Format("Prefabs/Entity/{0}/Actor", data.PrefabName); }
    }

    /// <summary>Its model's name in its asset bundle (the model folder; LOD variants add "_lod&lt;n&gt;").</summary>
    public string BundlePrefabName
    {
        get { return data == null ? string.Empty : data.PrefabName; }
    }

    /// <summary>
    /// Whether it can advance (awake) now: a next stage exists and every equipment slot of its
    /// stage (data.AwakeID[awakeLevel]) is filled.
    /// </summary>
    public bool CheckAwakeEnabled()
    {
        if (data == null || awakeLevel + 1 >= data.AwakeID.Length)
        {
            return false;
        }
        AwakeEquipmentConfigData conf = Singleton<AwakeDataManager>.GetInstance().GetAwakeEquipmentConfig(data.AwakeID[awakeLevel]);
        if (conf == null)
        {
            return false;
        }
        for (int i = 0; i < conf.astSlotData.Length; i++)
        {
            if (i >= EquipmentList.Count || EquipmentList[i] == null)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>The sprite of its profession's icon.</summary>
    public string ProfessionIcon
    {
        get { return GetProfessionIconName(ProfessionType); }
    }

    /// <summary>Its awakening is done (it has reached the first awakening level): it wears its awakened look.</summary>
    public bool IsJuexingFinish()
    {
        return JuexingLevel > 0;
    }

    /// <summary>The slot of EquipmentList holding that equipment (the same piece, or the same owned code), or -1.</summary>
    public int GetEquipmentIndex(Equipment equipment)
    {
        if (equipment == null || EquipmentList == null)
        {
            return -1;
        }
        for (int i = 0; i < EquipmentList.Count; i++)
        {
            Equipment worn = EquipmentList[i];
            if (worn != null && (worn == equipment || (equipment.code != 0 && worn.code == equipment.code)))
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>Whether it wears that equipment.</summary>
    public bool ContainsEquipment(Equipment equipment)
    {
        return GetEquipmentIndex(equipment) >= 0;
    }

    /// <summary>
    /// Sums again what the equipment it wears adds to each property, after EquipmentList (or a
    /// piece in it) changed.
    /// </summary>
    public void ResetEquipmentValue()
    {
        uint oldFightValue = GetFightValue(true);
        mEquipmentValues.Clear();
        SumEquipmentValues();
        NotifyFightValue(oldFightValue);
    }

    private void SumEquipmentValues()
    {
        if (EquipmentList == null)
        {
            return;
        }
        System.Array types = System.Enum.GetValues(typeof(BattleEnum.FightProType));
        for (int i = 0; i < EquipmentList.Count; i++)
        {
            if (EquipmentList[i] == null)
            {
                continue;
            }
            foreach (BattleEnum.FightProType type in types)
            {
                float value = EquipmentList[i].GetPro(type);
                if (value != 0f)
                {
                    float sum;
                    mEquipmentValues.TryGetValue(type, out sum);
                    mEquipmentValues[type] = sum + value;
                }
            }
        }
    }

    /// <summary>
    /// Sums its fight value again into totalFightValue, tells the listeners it may have changed,
    /// and that it rose when it did.
    /// </summary>
    private void NotifyFightValue(uint oldFightValue)
    {
        totalFightValue = GetTotalFightValue(true);
        if (onCharacterFightValueChange != null)
        {
            onCharacterFightValueChange();
        }
        uint newFightValue = totalFightValue;
        if (newFightValue > oldFightValue && onCharacterRoleFightValueIncrease != null)
        {
            onCharacterRoleFightValueIncrease(oldFightValue, newFightValue);
        }
    }

    /// <summary>
    /// Its fight value: the sum of its property values (a rate counted in percentage points), its
    /// own and, withBonus, what its equipment and avatar items add.
    /// </summary>
    public uint GetFightValue(bool withBonus)
    {
        float sum = 0f;
        foreach (BattleEnum.FightProType type in System.Enum.GetValues(typeof(BattleEnum.FightProType)))
        {
            float value = GetPropertyValue(type, CharacterPropFilt.BASE_AND_GROW);
            if (withBonus)
            {
                value += GetPropertyValue(type, CharacterPropFilt.BUFF_FALSE);
            }
            sum += IsPrecentage(type) ? value / 100f : value;
        }
        return sum > 0f ? (uint)sum : 0u;
    }

    /// <summary>The fight value of all it has; a character has no parts besides those GetFightValue counts.</summary>
    public uint GetTotalFightValue(bool withBonus)
    {
        return GetFightValue(withBonus);
    }

    /// <summary>
    /// A property's value from the parts filt names: its own (the table's base plus the gain per
    /// level above 1), or what its equipment and its avatar items (see SetAvatarProperty) add.
    /// </summary>
    public float GetPropertyValue(BattleEnum.FightProType type, CharacterPropFilt filt)
    {
        float value = 0f;
        if (filt == CharacterPropFilt.BASE_AND_GROW)
        {
            if (data != null)
            {
                for (int i = 0; i < data.PropType.Length; i++)
                {
                    if (data.PropType[i] != (uint)type)
                    {
                        continue;
                    }
                    if (i < data.PropBase.Length)
                    {
                        value += data.PropBase[i];
                    }
                    if (i < data.PropGrow.Length && Level > 1)
                    {
                        value += (float)data.PropGrow[i] * (Level - 1);
                    }
                }
            }
            return value;
        }
        float equipment;
        if (mEquipmentValues.TryGetValue(type, out equipment))
        {
            value += equipment;
        }
        return value + GetAvatarPropertyValue(type, avatarItemIds);
    }

    /// <summary>What the avatar items of those IDs add to a property.</summary>
    private static float GetAvatarPropertyValue(BattleEnum.FightProType type, ListView<uint> itemIds)
    {
        float value = 0f;
        AvatarDataManager avatars = Singleton<AvatarDataManager>.GetInstance();
        for (int i = 0; i < itemIds.Count; i++)
        {
            AvatarPropConf conf = avatars.GetPropConfByAvatarData(avatars.GetAvatarItemDataByID(itemIds[i]));
            if (conf == null)
            {
                continue;
            }
            for (int j = 0; j < conf.iPropNum && j < conf.PropKay.Length && j < conf.PropValue.Length; j++)
            {
                if (conf.PropKay[j] == (ushort)type)
                {
                    value += conf.PropValue[j];
                }
            }
        }
        return value;
    }

    /// <summary>
    /// Its fight value (see GetFightValue) with the avatar items it would wear: with withTryOn the
    /// part tried on in a slot (tryOnPartID) in place of the one worn there.
    /// </summary>
    public uint GetFightValueWithAvatar(bool withTryOn)
    {
        ListView<uint> itemIds = new ListView<uint>();
        for (int i = 0; avtInfo != null && avtInfo.Config != null && i < avtInfo.Config.Length; i++)
        {
            int partID = avtInfo.Config[i] == null ? 0 : avtInfo.Config[i].partID;
            if (withTryOn && i < tryOnPartID.Length && tryOnPartID[i] != 0)
            {
                partID = tryOnPartID[i];
            }
            if (partID == 0)
            {
                continue;
            }
            uint itemId = Singleton<AvatarDataManager>.GetInstance().TransPartID2ID((uint)partID, (PkgCS.AvatarPartType)i, this);
            if (itemId != 0)
            {
                itemIds.Add(itemId);
            }
        }
        float sum = 0f;
        foreach (BattleEnum.FightProType type in System.Enum.GetValues(typeof(BattleEnum.FightProType)))
        {
            float value = GetPropertyValue(type, CharacterPropFilt.BASE_AND_GROW);
            float equipment;
            if (mEquipmentValues.TryGetValue(type, out equipment))
            {
                value += equipment;
            }
            value += GetAvatarPropertyValue(type, itemIds);
            sum += IsPrecentage(type) ? value / 100f : value;
        }
        return sum > 0f ? (uint)sum : 0u;
    }

    /// <summary>
    /// A property's value from the parts filt names as shown: a rate as a percentage, else a whole
    /// number, between prefix and suffix. With hideZero a value of 0 shows as nothing at all.
    /// </summary>
    public string GetShowPropertyString(BattleEnum.FightProType type, CharacterPropFilt filt, bool hideZero, string prefix, string suffix)
    {
        float value = GetPropertyValue(type, filt);
        if (hideZero && value == 0f)
        {
            return string.Empty;
        }
        string shown = IsPrecentage(type) ? (value / 100f).ToString("0.##") + "%" : ((long)value).ToString();
        return prefix + shown + suffix;
    }

    /// <summary>
    /// A copy to show or try changes on: its own equipment and avatar lists and shown look, and
    /// no listeners; the skills are copied only if withSkills (else null: not known).
    /// </summary>
    public Character Clone(bool withSkills)
    {
        Character copy = (Character)MemberwiseClone();
        copy.EquipmentList = new ListView<Equipment>(EquipmentList);
        copy.avatarItemIds = new ListView<uint>(avatarItemIds);
        copy.SkillList = (withSkills && SkillList != null) ? new ListView<Skill>(SkillList) : null;
        copy.currentAvtInfo = currentAvtInfo == null ? null : currentAvtInfo.Clone();
        copy.mEquipmentValues = new Dictionary<BattleEnum.FightProType, float>(mEquipmentValues);
        copy.tryOnPartID = (int[])tryOnPartID.Clone();
        copy.onCharacterFightValueChange = null;
        copy.onCharacterRoleFightValueIncrease = null;
        return copy;
    }

    /// <summary>The sprite of a profession's icon ("profession_" and the profession's number).</summary>
    public static string GetProfessionIconName(CharacterProfessionType profession)
    {
        return "profession_" + (int)profession;
    }

    /// <summary>
    /// Whether a property is a rate, kept in ten-thousandths and shown as a percentage: the
    /// properties whose names end in RATE.
    /// </summary>
    public static bool IsPrecentage(BattleEnum.FightProType type)
    {
        return type.ToString().EndsWith("RATE");
    }

    /// <summary>
    /// Takes the avatar items of its look (one a filled slot of avtInfo) as the items whose
    /// properties it has.
    /// </summary>
    public void SetAvatarProperty()
    {
        uint oldFightValue = GetFightValue(true);
        avatarItemIds.Clear();
        for (int i = 0; avtInfo != null && avtInfo.Config != null && i < avtInfo.Config.Length; i++)
        {
            if (avtInfo.Config[i] == null || avtInfo.Config[i].partID == 0)
            {
                continue;
            }
            uint itemId = Singleton<AvatarDataManager>.GetInstance().TransPartID2ID((uint)avtInfo.Config[i].partID, (PkgCS.AvatarPartType)i, this);
            if (itemId != 0)
            {
                avatarItemIds.Add(itemId);
            }
        }
        NotifyFightValue(oldFightValue);
    }
}
