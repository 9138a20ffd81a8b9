using Assets.Scripts.Common;
using MainRoleSerialize;
using PkgCS;
using PkgData;
using UnityEngine;

/// <summary>
/// The account's roles (as the server listed them in OnlineModule.RoleList, plus those created
/// since) and their leader characters, index for index; and the leader the player logged in with.
/// </summary>
public class LeaderCharacterManager : MonoSingleton<LeaderCharacterManager>
{
    private const string LastLeaderKey = "LastLeaderCode";

    /// <summary>The newbie dungeon is done (from the login reply).</summary>
    public bool isNewbieDungeonFinish;

    /// <summary>How often the role was renamed (from the login reply).</summary>
    public ushort mRenameTimes;

    /// <summary>When the role was created, in seconds since 1970.</summary>
    public uint RoleCreateTime;

    /// <summary>Raised when a balance is set (the screens showing it redraw).</summary>
    public event System.Action MoneyChangeEvent;
    public event System.Action DiamondChangeEvent;
    public event System.Action ReputationChangeEvent;
    public event System.Action KungFuCoinChangeEvent;

    private int mMoneyValue;
    private int mDiamondValue;
    private uint mReputationValue;
    private uint mKungFuCoinValue;

    /// <summary>The role's balances: gold, diamonds, reputation (prestige) and kung-fu coins.</summary>
    public int mMoney
    {
        get { return mMoneyValue; }
        set { mMoneyValue = value; if (MoneyChangeEvent != null) { MoneyChangeEvent(); } }
    }

    public int mDiamond
    {
        get { return mDiamondValue; }
        set { mDiamondValue = value; if (DiamondChangeEvent != null) { DiamondChangeEvent(); } }
    }

    public uint mReputation
    {
        get { return mReputationValue; }
        set { mReputationValue = value; if (ReputationChangeEvent != null) { ReputationChangeEvent(); } }
    }

    public uint mKungFuCoin
    {
        get { return mKungFuCoinValue; }
        set { mKungFuCoinValue = value; if (KungFuCoinChangeEvent != null) { KungFuCoinChangeEvent(); } }
    }

    /// <summary>The leader's crystals (spent on summoning the beast) and gank factor (spent on ganks) in the battle.</summary>
    public int Crystal;
    public float GankFactor;

    /// <summary>The role's fusion points (gained by melting goods, spent on exchanges).</summary>
    public uint mFusionPoint;

    /// <summary>Fusion recipe exchanges used, by recipe quality.</summary>
    private DictionaryView<uint, uint> mRecipeExchangeTimes = new DictionaryView<uint, uint>();

    /// <summary>The role's hearts (stamina) and dungeon tickets (from the login reply).</summary>
    public RecoverableValue mHeart = new RecoverableValue();
    public RecoverableValue mKey = new RecoverableValue();

    /// <summary>The model of the logged-in leader, kept across scenes.</summary>
    public GameObject leaderGO;

    /// <summary>The leader's model that stands in the maps (the guild map, the team map): leaderGO.</summary>
    public GameObject GetLeaderActorGO()
    {
        return leaderGO;
    }

    /// <summary>The part of leaderGO that carries the leader's Avatar (leaderGO itself when none does); null without a model.</summary>
    public Transform leaderMesh
    {
        get
        {
            if (leaderGO == null)
            {
                return null;
            }
            Avatar avatar = leaderGO.GetComponentInChildren<Avatar>();
            return avatar != null ? avatar.transform : leaderGO.transform;
        }
    }

    private ListView<MainRole> mRoles = new ListView<MainRole>();
    private ListView<Character> mLeaders = new ListView<Character>();
    private CSRoleBrief[] mRoleSource = new CSRoleBrief[0];

    /// <summary>The leader the player logged in with (null before).</summary>
    public Character LeaderCharacter { get; private set; }

    /// <summary>
    /// The account's roles. After each login the list is built again from OnlineModule.RoleList;
    /// otherwise it is the same list each time, with the roles added and removed since.
    /// </summary>
    public ListView<MainRole> GetAllRoles()
    {
        ListView<CSRoleBrief> source = Singleton<OnlineModule>.GetInstance().RoleList;
        if (!IsSameSource(source))
        {
            mRoleSource = source.ToArray();
            mRoles.Clear();
            mLeaders.Clear();
            for (int i = 0; i < mRoleSource.Length; i++)
            {
                MainRole role = CreateRole(mRoleSource[i]);
                mRoles.Add(role);
                mLeaders.Add(MonoSingleton<CharacterManager>.GetInstance().CreateLeader(role));
            }
        }
        return mRoles;
    }

    private bool IsSameSource(ListView<CSRoleBrief> source)
    {
        if (source.Count != mRoleSource.Length)
        {
            return false;
        }
        for (int i = 0; i < mRoleSource.Length; i++)
        {
            if (source[i] != mRoleSource[i])
            {
                return false;
            }
        }
        return true;
    }

    private MainRole CreateRole(CSRoleBrief brief)
    {
        MainRole role = new MainRole();
        role.Code = brief.ullRoleID;
        role.RoleName = StringHelper.BytesToString(brief.szRoleName);
        role.RoleLevel = brief.wLevel;
        role.RoleExp = brief.dwExp;
        role.CharacterID = brief.dwResJobID;
        CharacterData data = Singleton<CharacterDataManager>.GetInstance().GetCharacterData(brief.dwResJobID);
        role.PrefabName = data == null ? string.Empty : data.PrefabName;
        role.avtInfo = new AvatarInfo();
        role.avtInfo.Config = Avatar.GenerateInitConfig();
        return role;
    }

    /// <summary>The leader of the role at that index of GetAllRoles, or null.</summary>
    public Character GetLeader(int index)
    {
        GetAllRoles();
        if (index < 0 || index >= mLeaders.Count)
        {
            return null;
        }
        return mLeaders[index];
    }

    public int GetLeaderCnt()
    {
        GetAllRoles();
        return mLeaders.Count;
    }

    /// <summary>Adds the leader of a role just created (its role is added to GetAllRoles by the caller).</summary>
    public void AddLeader(Character leader)
    {
        GetAllRoles();
        mLeaders.Add(leader);
    }

    /// <summary>Removes the leader at that index (its role is removed from GetAllRoles by the caller).</summary>
    public void RemoveLeader(int index)
    {
        if (index >= 0 && index < mLeaders.Count)
        {
            mLeaders.RemoveAt(index);
        }
    }

    /// <summary>Makes the leader at that index the one the player logs in with.</summary>
    public void SetCurrentLeader(int index)
    {
        LeaderCharacter = GetLeader(index);
    }

    /// <summary>Remembers the logged-in leader's role ID for the next start.</summary>
    public void SaveCurrentLeader()
    {
        if (LeaderCharacter != null)
        {
            PlayerPrefs.SetString(LastLeaderKey, LeaderCharacter.code.ToString());
        }
    }

    /// <summary>The highest level among the account's roles (0 without roles).</summary>
    public uint GetRolesMaxLevel()
    {
        uint maxLevel = 0;
        ListView<MainRole> roles = GetAllRoles();
        for (int i = 0; i < roles.Count; i++)
        {
            if (roles[i].RoleLevel > maxLevel)
            {
                maxLevel = roles[i].RoleLevel;
            }
        }
        return maxLevel;
    }

    public bool IsNewbieDungeonFinish()
    {
        return isNewbieDungeonFinish;
    }

    /// <summary>The id other players find this role by (its role id; 0 before login).</summary>
    public ulong GetSearchID()
    {
        return LeaderCharacter == null ? 0uL : LeaderCharacter.code;
    }

    /// <summary>Takes the logged-in leader's level, gold and diamonds from its (first) attribute entry.</summary>
    public void RefreshLeaderInfo(RoleAttrPile pile)
    {
        if (LeaderCharacter == null || pile == null || pile.astInfo.Length == 0 || pile.astInfo[0] == null)
        {
            return;
        }
        if (pile.astInfo[0].dwLevel != 0)
        {
            LeaderCharacter.Level = pile.astInfo[0].dwLevel;
        }
        mMoney = (int)pile.astInfo[0].dwMoney;
        mDiamond = (int)pile.astInfo[0].dwDiamond;
    }

    /// <summary>
    /// Takes another player's leader level from its (first) attribute entry into character; with
    /// isSelf the player's own leader is refreshed as well.
    /// </summary>
    public void RefreshLeaderInfo(Character character, RoleAttrPile pile, bool isSelf)
    {
        if (pile == null)
        {
            return;
        }
        RefreshLeaderLevel(character, pile.astInfo);
        if (isSelf)
        {
            RefreshLeaderInfo(pile);
        }
    }

    /// <summary>As RefreshLeaderInfo(Character, RoleAttrPile, bool), from a shared map's brief pile.</summary>
    public void RefreshLeaderInfo(Character character, RoleBriefPile pile, bool isSelf)
    {
        if (pile == null)
        {
            return;
        }
        RefreshLeaderLevel(character, pile.astInfo);
        if (isSelf && LeaderCharacter != null && pile.astInfo.Length > 0 && pile.astInfo[0] != null && pile.astInfo[0].dwLevel != 0)
        {
            LeaderCharacter.Level = pile.astInfo[0].dwLevel;
        }
    }

    private static void RefreshLeaderLevel(Character character, RoleAttrInfo[] infos)
    {
        if (character == null || infos == null || infos.Length == 0 || infos[0] == null || infos[0].dwLevel == 0)
        {
            return;
        }
        character.Level = infos[0].dwLevel;
    }

    /// <summary>The exchanges used of the recipe of a quality; false when none is stored (count is left as it was).</summary>
    public bool GetRecipeExchangeTime(uint quality, ref uint count)
    {
        uint used;
        if (!mRecipeExchangeTimes.TryGetValue(quality, out used))
        {
            return false;
        }
        count = used;
        return true;
    }

    /// <summary>Stores the exchanges used of the recipe of a quality.</summary>
    public void SetRecipeExchangeTime(uint quality, uint count)
    {
        mRecipeExchangeTimes[quality] = count;
    }

    /// <summary>Takes the role's fusion points and today's recipe exchanges from the login reply.</summary>
    public void OnLoginFinish(CSPlayerRoleLoginRes res)
    {
        mFusionPoint = res.dwFusionPoint;
        mRecipeExchangeTimes.Clear();
        for (uint quality = 0; quality < res.adwRecipeExchangeTimes.Length; quality++)
        {
            mRecipeExchangeTimes[quality] = res.adwRecipeExchangeTimes[quality];
        }
    }
}
