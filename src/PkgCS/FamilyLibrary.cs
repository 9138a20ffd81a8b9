namespace PkgCS
{
    /// <summary>CS_CMD_FAMILY_LIBRARY_INFO_REQ: the guild library's skills.</summary>
    public class CSFamilyLibraryInfoReq
    {
    }

    /// <summary>CS_CMD_FAMILY_LIBRARY_INFO_RES: 0 with the skills, or an error code.</summary>
    public class CSFamilyLibraryInfoRes
    {
        public int iResult;
        public FamilyLibrarySkill[] astSkill = new FamilyLibrarySkill[0];
    }

    /// <summary>
    /// CS_CMD_FAMILY_LIBRARY_SKILL_OPER_REQ: learns/upgrades a library skill, cancels its upgrade, or
    /// speeds it up bOpTimes times (bOpType: a FAMILY_BUILD_OP_TYPE).
    /// </summary>
    public class CSFamilyLibrarySkillOperReq
    {
        public uint dwSkillID;
        public byte bOpType;
        public byte bOpTimes;
    }

    /// <summary>CS_CMD_FAMILY_LIBRARY_SKILL_OPER_RES: 0 or an error code, for the skill and operation asked.</summary>
    public class CSFamilyLibrarySkillOperRes
    {
        public int iResult;
        public uint dwSkillID;
        public byte bOpType;
    }
}
