namespace PkgCS
{
    /// <summary>CMD_CREATETROLE_REQ: a new role's job, name and look.</summary>
    public class CSCreatetRoleReq
    {
        /// <summary>Room for one entry per avatar slot (CharAvatarPos up to ECOUNT).</summary>
        public const int MAX_AVATAR_PART_NUM = 32;

        public uint dwResJobID;
        /// <summary>UTF-8, zero-terminated.</summary>
        public byte[] szRoleName;
        /// <summary>Colour index per avatar slot.</summary>
        public uint[] ColorInfo = new uint[MAX_AVATAR_PART_NUM];
        /// <summary>Avatar item ID per avatar slot.</summary>
        public ushort[] AvatarInfo = new ushort[MAX_AVATAR_PART_NUM];
    }

    /// <summary>CMD_CREATETROLE_RES: 0 and the new role, or an error code (10701-10703: the name).</summary>
    public class CSCreatetRoleRes
    {
        public int iResult;
        public ulong ullRoleID;
        public ushort wLevel;
        public uint dwExp;
        public uint dwResJobID;
    }
}
