using System.Collections.Generic;
using Assets.Scripts.Common;
using PkgData;

/// <summary>
/// The team map tables (Resources/Config/TeamPveSection, TeamPveCall): which boss call a map
/// section uses, and each call's monsters and crystals.
/// </summary>
public class TeamPveDataManager : Singleton<TeamPveDataManager>
{
    private const string SectionPath = "Config/TeamPveSection";
    private const string CallPath = "Config/TeamPveCall";

    private Dictionary<long, int> mCallIDs = new Dictionary<long, int>();
    private Dictionary<int, TeamPveCallConf> mCalls = new Dictionary<int, TeamPveCallConf>();

    public override void Init()
    {
        List<TeamPveSectionConf> sections = ConfTable.Load<TeamPveSectionConf>(SectionPath);
        for (int i = 0; i < sections.Count; i++)
        {
            mCallIDs[SectionKey(sections[i].iIndexID, sections[i].iSectionID)] = sections[i].iCallID;
        }
        List<TeamPveCallConf> calls = ConfTable.Load<TeamPveCallConf>(CallPath);
        for (int i = 0; i < calls.Count; i++)
        {
            mCalls[calls[i].iCallID] = calls[i];
        }
    }

    private static long SectionKey(int index, int section)
    {
        return ((long)index << 32) | (uint)section;
    }

    /// <summary>The boss call of a map's section; 0 when the table has none.</summary>
    public int GetCallIDByIndex(int index, int section)
    {
        int callID;
        return mCallIDs.TryGetValue(SectionKey(index, section), out callID) ? callID : 0;
    }

    private TeamPveCallConf GetCall(int callID)
    {
        TeamPveCallConf call;
        return mCalls.TryGetValue(callID, out call) ? call : null;
    }

    /// <summary>The crystals that call the boss (empty for an unknown call).</summary>
    public ShuiJingPro[] GetCallShuiJing(int callID)
    {
        TeamPveCallConf call = GetCall(callID);
        return call == null ? new ShuiJingPro[0] : call.astCallShuiJing;
    }

    /// <summary>How many crystals must be opened to call the boss.</summary>
    public int GetCallShuiJingNum(int callID)
    {
        return GetCallShuiJing(callID).Length;
    }

    /// <summary>The crystals that buff the team against the boss (empty for an unknown call).</summary>
    public NormalShuiJingPro[] GetCallBossBuffShuiJing(int callID)
    {
        TeamPveCallConf call = GetCall(callID);
        return call == null ? new NormalShuiJingPro[0] : call.astBuffShuiJing;
    }

    public int GetCallBossBuffShuiJingNum(int callID)
    {
        return GetCallBossBuffShuiJing(callID).Length;
    }

    /// <summary>How many small monster places the call's map has.</summary>
    public uint GetMonsterCount(uint callID)
    {
        TeamPveCallConf call = GetCall((int)callID);
        return call == null ? 0u : (uint)call.astMonster.Length;
    }

    /// <summary>The small monster at a place (null past the end).</summary>
    public MonsterPro GetMonsterByPos(uint callID, uint pos)
    {
        TeamPveCallConf call = GetCall((int)callID);
        if (call == null || pos >= call.astMonster.Length)
        {
            return null;
        }
        return call.astMonster[pos];
    }
}
