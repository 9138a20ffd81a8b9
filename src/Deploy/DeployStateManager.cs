using System.Collections.Generic;
using Assets.Scripts.Common;
using PkgData;

namespace Deploy
{
    /// <summary>
    /// The formation types of the config table and the player's unlock state of each.
    /// </summary>
    public class DeployStateManager : MonoSingleton<DeployStateManager>
    {
        private const string MatrixTypePath = "Config/MatrixType";
        private const string MatrixUpgradePath = "Config/MatrixUpgrade";
        private const string MatrixPosPath = "Config/MatrixPos";
        private const string MatrixPosPropPath = "Config/MatrixPosProp";

        private DictionaryView<uint, MatrixType> mMatrixTypes = new DictionaryView<uint, MatrixType>();
        private MatrixType[] mMatrixTypeArr = new MatrixType[0];
        private DictionaryView<uint, DeployState> mDeployStates = new DictionaryView<uint, DeployState>();
        private List<uint> mDeployCostItems = new List<uint>();
        private DictionaryView<uint, MatrixUpgrade> mMatrixUpgrades = new DictionaryView<uint, MatrixUpgrade>();
        private uint mMaxUpgradeLevel;
        private DictionaryView<uint, MatrixPos> mMatrixPos = new DictionaryView<uint, MatrixPos>();
        private List<MatrixPosProp> mMatrixPosProps = new List<MatrixPosProp>();

        /// <summary>
        /// Reads the formation type table (see ConfTable). Every type gets a state, unlocked when it
        /// has no unlock condition (unlock type 0).
        /// </summary>
        protected override void Init()
        {
            List<MatrixType> rows = ConfTable.Load<MatrixType>(MatrixTypePath);
            for (int i = 0; i < rows.Count; i++)
            {
                MatrixType row = rows[i];
                mMatrixTypes[row.dwID] = row;

                DeployState state = new DeployState();
                state.id = row.dwID;
                state.isUnlock = row.bUnlockType == 0;
                mDeployStates[row.dwID] = state;
            }
            mMatrixTypeArr = rows.ToArray();
            LoadDeployCostItems();
            List<MatrixPos> posRows = ConfTable.Load<MatrixPos>(MatrixPosPath);
            for (int i = 0; i < posRows.Count; i++)
            {
                mMatrixPos[posRows[i].bPos] = posRows[i];
            }
            mMatrixPosProps = ConfTable.Load<MatrixPosProp>(MatrixPosPropPath);
        }

        /// <summary>
        /// The items a slot upgrade can cost, one per cost slot: for each material slot the first
        /// item the upgrade table gives there, then the special item.
        /// </summary>
        private void LoadDeployCostItems()
        {
            List<MatrixUpgrade> rows = ConfTable.Load<MatrixUpgrade>(MatrixUpgradePath);
            uint specialItem = 0;
            for (int i = 0; i < rows.Count; i++)
            {
                mMatrixUpgrades[rows[i].dwLevel] = rows[i];
                if (rows[i].dwLevel > mMaxUpgradeLevel)
                {
                    mMaxUpgradeLevel = rows[i].dwLevel;
                }
                MatrixUpgradeItem[] items = rows[i].astMatrixUpgradeItem;
                for (int j = 0; j < items.Length; j++)
                {
                    if (j == mDeployCostItems.Count)
                    {
                        mDeployCostItems.Add(0);
                    }
                    if (mDeployCostItems[j] == 0)
                    {
                        mDeployCostItems[j] = items[j].dwID;
                    }
                }
                if (specialItem == 0)
                {
                    specialItem = rows[i].dwSpecialItemID;
                }
            }
            if (specialItem != 0)
            {
                mDeployCostItems.Add(specialItem);
            }
        }

        /// <summary>
        /// The item ids of the upgrade cost slots, in slot order.
        /// </summary>
        public List<uint> DeployCostItems
        {
            get
            {
                return mDeployCostItems;
            }
        }

        /// <summary>The slot upgrade row that reaches a level, or null.</summary>
        public MatrixUpgrade GetMatrixUpgrade(uint level)
        {
            MatrixUpgrade upgrade;
            mMatrixUpgrades.TryGetValue(level, out upgrade);
            return upgrade;
        }

        /// <summary>The highest level of the slot upgrade table.</summary>
        public uint GetMaxUpgradeLevel()
        {
            return mMaxUpgradeLevel;
        }

        public DictionaryView<uint, DeployState> DeployStates
        {
            get
            {
                return mDeployStates;
            }
        }

        public DeployState GetDeployState(uint id)
        {
            DeployState state;
            mDeployStates.TryGetValue(id, out state);
            return state;
        }

        public MatrixType GetMatrixType(uint id)
        {
            MatrixType type;
            mMatrixTypes.TryGetValue(id, out type);
            return type;
        }

        /// <summary>
        /// The formation types in table order.
        /// </summary>
        public MatrixType[] GetMatrixTypeArr()
        {
            return mMatrixTypeArr;
        }

        /// <summary>
        /// The name of a formation type, or an empty text for an unknown type.
        /// </summary>
        public string GetDeployName(uint id)
        {
            MatrixType type = GetMatrixType(id);
            if (type == null)
            {
                return string.Empty;
            }
            return StringHelper.BytesToString(type.szName);
        }
    
        /// <summary>
        /// Whether a role may stand at a position: the leader has reached the position's unlock
        /// level (a position without a row is open). When it is locked and showTips, the player is
        /// told the level: [DeployPosUnlockLevel].
        /// </summary>
        public bool CheckPositionUnlock(int pos, bool showTips)
        {
            MatrixPos row;
            if (pos < 0 || !mMatrixPos.TryGetValue((uint)pos, out row) || row.dwUnlockLevel == 0)
            {
                return pos >= 0;
            }
            Character leader = MonoSingleton<LeaderCharacterManager>.GetInstance().LeaderCharacter;
            bool unlock = leader != null && leader.Level >= row.dwUnlockLevel;
            if (!unlock && showTips)
            {
                MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("DeployPosUnlockLevel", row.dwUnlockLevel));
            }
            return unlock;
        }

        /// <summary>
        /// Whether the server has a position's upgrades (and its threat) open: the formation upgrade
        /// is open on the server and the position is unlocked.
        /// </summary>
        public bool CheckPositionSrvUnlock(int pos)
        {
            return MonoSingleton<Boot>.GetInstance().IsServerUnlock(PkgCS.ActivityBattleID.BAT_DUNGEON_TEAM_UPGRADE, false)
                && CheckPositionUnlock(pos, false);
        }

        /// <summary>What a position of a formation type gives at an upgrade level, or null.</summary>
        public MatrixPosProp GetMatrixPosProp(uint matrixType, uint pos, uint level)
        {
            for (int i = 0; i < mMatrixPosProps.Count; i++)
            {
                MatrixPosProp row = mMatrixPosProps[i];
                if (row.dwMatrixType == matrixType && row.bPos == pos && row.dwLevel == level)
                {
                    return row;
                }
            }
            return null;
        }
    }
}
