using System.Collections.Generic;
using Assets.Scripts.Common;
using PkgCS;

/// <summary>
/// The summon beasts the player owns, the one following the leader, and the raid (fragment grab)
/// counters and last raid the screens share.
/// </summary>
public class SummonBeastManager : MonoSingleton<SummonBeastManager>
{
    public delegate void GrabChangeDelegate();

    /// <summary>Called when the count of raids done today changes.</summary>
    public event SummonBeastManager.GrabChangeDelegate curGrabChangeEvent;

    private ListView<SummonBeast> mSummonBeastList = new ListView<SummonBeast>();
    private uint mCurrentSummonBeastId;
    private int mCurGrabTimes;

    /// <summary>Raids allowed today.</summary>
    public int totalGrabTimes;
    /// <summary>Times the player was raided today, and the most allowed.</summary>
    public int curGrabedTimes;
    public int totalGrabedTimes;
    /// <summary>Raid attempts bought today.</summary>
    public uint buyGrabTimes;
    /// <summary>The fragment the raid screens are after.</summary>
    public uint summonChipItemID;
    /// <summary>The name and character of the player being raided.</summary>
    public string grabRoleName;
    public uint characterResId;
    /// <summary>Whether the raid was started from a mail.</summary>
    public bool bMailGrab;
    /// <summary>The outcome of the last raid.</summary>
    public CSDoRobSummonBeastChipRes grabRes;

    /// <summary>Raids done today; setting it tells curGrabChangeEvent.</summary>
    public int curGrabTimes
    {
        get
        {
            return mCurGrabTimes;
        }
        set
        {
            mCurGrabTimes = value;
            if (curGrabChangeEvent != null)
            {
                curGrabChangeEvent();
            }
        }
    }

    /// <summary>Replaces the owned beasts with those of the login reply.</summary>
    public void Refresh(CSSummonBeastInfo[] infos)
    {
        mSummonBeastList.Clear();
        if (infos == null)
        {
            return;
        }
        for (int i = 0; i < infos.Length; i++)
        {
            CSSummonBeastInfo info = infos[i];
            if (info == null || info.dwSummonBeastID == 0)
            {
                continue;
            }
            SummonBeast summonBeast = new SummonBeast(info.dwSummonBeastID, info.dwLevel);
            summonBeast.diamondStrengthTime = info.dwDiamondStrengthTime;
            summonBeast.skillUseCount = info.dwSkillUseCount;
            summonBeast.skillCDEndTime = info.ullSkillCDEndTime;
            mSummonBeastList.Add(summonBeast);
        }
    }

    /// <summary>The following beast given by the login reply: the leader's (first) attribute entry.</summary>
    public void SetCurrentSummonBeast(RoleAttrInfo[] infos)
    {
        mCurrentSummonBeastId = (infos != null && infos.Length > 0 && infos[0] != null) ? infos[0].dwSummonBeastID : 0u;
    }

    /// <summary>Sets the beast following the leader (0: none).</summary>
    public void SetCurrentSummonBeast(uint id)
    {
        mCurrentSummonBeastId = id;
    }

    public uint GetCurrentSummonBeastId()
    {
        return mCurrentSummonBeastId;
    }

    /// <summary>The owned beast following the leader, or null.</summary>
    public SummonBeast GetCurrentSummonBeast()
    {
        return GetSummonBeast(mCurrentSummonBeastId);
    }

    /// <summary>The owned beast of that id, or null.</summary>
    public SummonBeast GetSummonBeast(uint id)
    {
        for (int i = 0; i < mSummonBeastList.Count; i++)
        {
            if (mSummonBeastList[i].summonBeastId == id)
            {
                return mSummonBeastList[i];
            }
        }
        return null;
    }

    public bool HasSummonBeast(uint id)
    {
        return GetSummonBeast(id) != null;
    }

    /// <summary>The owned beasts.</summary>
    public ListView<SummonBeast> GetSummonBeastList()
    {
        return mSummonBeastList;
    }

    /// <summary>Adds a newly summoned beast at that level (the one owned already, if any, is raised to it).</summary>
    public SummonBeast AddSummonBeast(uint id, uint level)
    {
        SummonBeast summonBeast = GetSummonBeast(id);
        if (summonBeast != null)
        {
            summonBeast.Level = level;
            return summonBeast;
        }
        summonBeast = new SummonBeast(id, level);
        mSummonBeastList.Add(summonBeast);
        return summonBeast;
    }

    /// <summary>A beast may not be raised above twice the leader's level.</summary>
    public bool SummonBeastLevelCanStrengthen(uint level)
    {
        Character leader = MonoSingleton<LeaderCharacterManager>.GetInstance().LeaderCharacter;
        uint roleLevel = leader == null ? 0u : leader.Level;
        return level <= roleLevel * 2u;
    }

    /// <summary>
    /// For each beast of the type list: whether it can be raised now (owned, below its top level and
    /// the leader's limit, fragments and gold enough).
    /// </summary>
    public bool[] GetSummonBeastStrenthenEnable()
    {
        List<uint> typeList = Singleton<SummonBeastDataManager>.GetInstance().GetTypeList();
        bool[] enable = new bool[typeList.Count];
        long money = MonoSingleton<LeaderCharacterManager>.GetInstance().mMoney;
        for (int i = 0; i < typeList.Count; i++)
        {
            SummonBeast summonBeast = GetSummonBeast(typeList[i]);
            if (summonBeast == null)
            {
                continue;
            }
            uint nextLevel = summonBeast.Level + 1;
            SummonBeastDataManager data = Singleton<SummonBeastDataManager>.GetInstance();
            enable[i] = nextLevel <= data.GetSummonBeastMaxLevel(summonBeast.summonBeastId)
                        && SummonBeastLevelCanStrengthen(nextLevel)
                        && data.CheckSummonBeastMaterialEnough(summonBeast.summonBeastId, nextLevel)
                        && money >= data.GetSummonBeastCostMoney(summonBeast.summonBeastId, nextLevel);
        }
        return enable;
    }

    /// <summary>Whether any owned beast can be raised now.</summary>
    public bool CheckSummonBeastStrenthenEnable()
    {
        bool[] enable = GetSummonBeastStrenthenEnable();
        for (int i = 0; i < enable.Length; i++)
        {
            if (enable[i])
            {
                return true;
            }
        }
        return false;
    }
}
