namespace PkgCS
{
    /// <summary>
    /// Another player's characters as a shared map receives them: astInfo holds dwNum entries,
    /// the first the leader's; 0 as ullPileID is an empty pile.
    /// </summary>
    public class RoleBriefPile
    {
        public ulong ullPileID;
        public uint dwNum;
        public RoleAttrInfo[] astInfo = new RoleAttrInfo[0];
    }

    /// <summary>The character piles of a brief role; astInfo[0] is the one a map builds the model from.</summary>
    public class RoleBriefAttrInfo
    {
        public RoleBriefPile[] astInfo = new RoleBriefPile[] { new RoleBriefPile() };
    }

    /// <summary>The awakening level of a brief role.</summary>
    public class RoleBriefJuexingInfo
    {
        public ushort wJuexingLevel;
    }

    /// <summary>The wings of a brief role: their rank (0: none) and whether they are shown (bShow > 0).</summary>
    public class RoleBriefWingsInfo
    {
        public uint wWingsRank;
        public byte bShow;
    }

    /// <summary>Another player as a shared map (guild map, team map) shows it.</summary>
    public class STBriefRoleInfo
    {
        public ulong ullCurRoleID;
        public byte[] szRoleName = new byte[0];
        public RoleBriefAttrInfo stBriefAttrInfo = new RoleBriefAttrInfo();
        public RoleBriefJuexingInfo stBriefJuexingInfo = new RoleBriefJuexingInfo();
        public RoleBriefWingsInfo stBriefWingsInfo = new RoleBriefWingsInfo();
    }

    /// <summary>A player's guild as the guild map shows it: job, guild id, and whether it is dancing (1).</summary>
    public class SceneFamilyData
    {
        public byte bFamilyJob;
        public byte bDancing;
        public ulong ullFamilyID;
    }

    /// <summary>The scene data a map adds to a brief role.</summary>
    public class SceneExtData
    {
        public SceneFamilyData stFamily = new SceneFamilyData();
    }

    /// <summary>What a scene adds to a player's brief info (its guild on the guild map).</summary>
    public class AdditionalSceneData
    {
        public SceneExtData stExtData = new SceneExtData();
    }

    /// <summary>A player on the team map: its brief role, position (thousandths) and facing (thousandths of a degree).</summary>
    public class PlayerBriefInfo
    {
        public STBriefRoleInfo stBaseRoleInfo = new STBriefRoleInfo();
        public ScenePos stScenePos = new ScenePos();
        public int iEulerAngles;
    }
}
