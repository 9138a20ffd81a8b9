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
}
