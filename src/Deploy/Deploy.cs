namespace Deploy
{
    /// <summary>
    /// One formation of the player: the formation type it is laid out in, the role placed at each
    /// position (0: none) and the level each position has been upgraded to.
    /// </summary>
    public class Deploy
    {
        public uint mDeployType;

        private ulong[] mPosRoles = new ulong[0];
        private uint[] mPosLevels = new uint[0];

        public uint GetDeployType()
        {
            return mDeployType;
        }

        /// <summary>The role at a position; false when the position is empty.</summary>
        public bool GetRoleID(uint pos, out ulong roleID)
        {
            roleID = pos < mPosRoles.Length ? mPosRoles[pos] : 0uL;
            return roleID != 0uL;
        }

        /// <summary>Places a role at a position (0 empties it).</summary>
        public void SetRoleID(uint pos, ulong roleID)
        {
            if (pos >= mPosRoles.Length)
            {
                System.Array.Resize(ref mPosRoles, (int)pos + 1);
            }
            mPosRoles[pos] = roleID;
        }

        /// <summary>The position holding a role, or -1.</summary>
        public int GetRolePos(ulong roleID)
        {
            for (int i = 0; i < mPosRoles.Length; i++)
            {
                if (roleID != 0uL && mPosRoles[i] == roleID)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>The upgrade level of a position (0: never upgraded).</summary>
        public uint GetPosLevel(uint pos)
        {
            return pos < mPosLevels.Length ? mPosLevels[pos] : 0u;
        }

        public void SetPosLevel(uint pos, uint level)
        {
            if (pos >= mPosLevels.Length)
            {
                System.Array.Resize(ref mPosLevels, (int)pos + 1);
            }
            mPosLevels[pos] = level;
        }

        /// <summary>The highest level a position can be upgraded to (the slot upgrade table's last level).</summary>
        public uint GetMaxLevel()
        {
            return Assets.Scripts.Common.MonoSingleton<DeployStateManager>.GetInstance().GetMaxUpgradeLevel();
        }
    }
}
