using Assets.Scripts.Common;
using PkgData;

/// <summary>
/// A hero as the game shows it: the account's leader (a role) or a teammate, with its table data
/// and its look.
/// </summary>
public class Character
{
    /// <summary>The role ID (0 for a character that is not a role).</summary>
    public ulong code;
    /// <summary>The role ID under the name the guild screens use; the same value as code.</summary>
    public ulong mCode
    {
        get { return code; }
    }
    public string name;
    public uint Level;
    public uint Star;
    public ushort Quality = 1;
    /// <summary>The awakening level.</summary>
    public uint JuexingLevel;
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
    /// <summary>Its head icon name (see UIResourcesPool.GetHeadTexture).</summary>
    public string icon;
    /// <summary>The skills it has learnt (null: not known).</summary>
    public ListView<Skill> SkillList;
    /// <summary>Its chosen look is shown (false: the plain look of its profession).</summary>
    public bool showAvt = true;
    /// <summary>The look it was created with.</summary>
    public AvatarInfo originalAvtInfo;

    /// <summary>A blank character; its creator fills the fields.</summary>
    public Character()
    {
    }

    /// <summary>
    /// A character of table row id (its name, icon and profession from the table) at that level,
    /// quality, profession stage and awakening; avtInfo is its look (null: none).
    /// </summary>
    public Character(uint id, uint level = 1, ushort quality = 1, AvatarInfo avtInfo = null, uint phase = 1, uint juexingLevel = 0)
    {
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
    }

    public ushort GetQuality()
    {
        return Quality;
    }

    /// <summary>Its head icon (UIResourcesPool.GetHeadTexture of icon).</summary>
    public UnityEngine.Texture GetIconTextrue()
    {
        return Assets.Scripts.Common.MonoSingleton<UIResourcesPool>.GetInstance().GetHeadTexture(icon);
    }

    public CharacterProfessionType ProfessionType
    {
        get { return data == null ? 0 : (CharacterProfessionType)data.bProfession; }
    }

    /// <summary>
    /// A copy to show or try changes on: its own equipment and avatar lists; the skills are
    /// copied only if withSkills (else null: not known).
    /// </summary>
    public Character Clone(bool withSkills)
    {
        Character copy = (Character)MemberwiseClone();
        copy.EquipmentList = new ListView<Equipment>(EquipmentList);
        copy.avatarItemIds = new ListView<uint>(avatarItemIds);
        copy.SkillList = (withSkills && SkillList != null) ? new ListView<Skill>(SkillList) : null;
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
        avatarItemIds.Clear();
        if (avtInfo == null || avtInfo.Config == null)
        {
            return;
        }
        for (int i = 0; i < avtInfo.Config.Length; i++)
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
    }
}
