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
