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
    
        /// <summary>The threat shown for a position without a row: the usual threat, shown white.</summary>
        public const uint DefaultHatred = 2500u;

        /// <summary>The role standing at a position (the leader too), or null.</summary>
        public Character GetPosCharacter(uint pos)
        {
            ulong roleID;
            if (!GetRoleID(pos, out roleID))
            {
                return null;
            }
            return Assets.Scripts.Common.MonoSingleton<CharacterManager>.GetInstance().GetCharacter(roleID, false);
        }

        /// <summary>What the position gives at its level in this formation type, or null.</summary>
        private PkgData.MatrixPosProp GetPosProp(uint pos)
        {
            return Assets.Scripts.Common.MonoSingleton<DeployStateManager>.GetInstance().GetMatrixPosProp(mDeployType, pos, GetPosLevel(pos));
        }

        /// <summary>
        /// The position's property bonus as "name" + sep + "value" (e.g. "Attack: 5%"), or null when
        /// it gives none.
        /// </summary>
        public string GetPosAddtionDescription(uint pos, string sep)
        {
            PkgData.MatrixPosProp prop = GetPosProp(pos);
            if (prop == null || prop.bPropType == 0)
            {
                return null;
            }
            BattleEnum.FightProType type = (BattleEnum.FightProType)prop.bPropType;
            string value;
            if (Character.IsPrecentage(type))
            {
                value = System.Math.Round(prop.iPropVal * 0.01f, 2) + "%";
            }
            else
            {
                value = prop.iPropVal.ToString();
            }
            return Equipment.GetFightProTypeString(type) + sep + value;
        }

        /// <summary>The position's money award bonus in percent; false when it gives none.</summary>
        public bool GetMoney(uint pos, out float money)
        {
            PkgData.MatrixPosProp prop = GetPosProp(pos);
            money = prop == null ? 0f : prop.iMoneyRate / 100f;
            return prop != null && prop.iMoneyRate != 0;
        }

        /// <summary>The kind of award the position's money bonus is paid in; false when it gives none.</summary>
        public bool GetMoneyType(uint pos, out PkgData.DungeonAwardType type)
        {
            PkgData.MatrixPosProp prop = GetPosProp(pos);
            type = prop == null ? PkgData.DungeonAwardType.TYPE_INVALID : (PkgData.DungeonAwardType)prop.bMoneyType;
            return type != PkgData.DungeonAwardType.TYPE_INVALID;
        }

        /// <summary>The threat of the role at the position, in hundredths (2500 reads 25).</summary>
        public uint GetDisplayHatred(uint pos)
        {
            PkgData.MatrixPosProp prop = GetPosProp(pos);
            return prop == null ? DefaultHatred : prop.dwHatred;
        }
    }
}
