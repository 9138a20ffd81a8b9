namespace PkgData
{
    /// <summary>A crystal of a team map whose opening calls the boss: its shown name.</summary>
    public class ShuiJingPro
    {
        public int iId;
        public byte[] szName;
    }

    /// <summary>A crystal of a team map that buffs the team against the boss: its shown name.</summary>
    public class NormalShuiJingPro
    {
        public int iId;
        public byte[] szName;
    }

    /// <summary>
    /// Which boss call a team map section uses: map iIndexID (the activity's map), section
    /// iSectionID (the boss chosen) and the call iCallID.
    /// </summary>
    public class TeamPveSectionConf
    {
        public int iIndexID;
        public int iSectionID;
        public int iCallID;
    }

    /// <summary>
    /// A boss call of the team map: the small monsters by place, the crystals that call the boss
    /// (all must be opened) and the crystals that buff the team against it.
    /// </summary>
    public class TeamPveCallConf
    {
        public int iCallID;
        public MonsterPro[] astMonster = new MonsterPro[0];
        public ShuiJingPro[] astCallShuiJing = new ShuiJingPro[0];
        public NormalShuiJingPro[] astBuffShuiJing = new NormalShuiJingPro[0];
    }
}
