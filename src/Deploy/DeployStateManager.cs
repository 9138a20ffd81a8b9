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

        private DictionaryView<uint, MatrixType> mMatrixTypes = new DictionaryView<uint, MatrixType>();
        private MatrixType[] mMatrixTypeArr = new MatrixType[0];
        private DictionaryView<uint, DeployState> mDeployStates = new DictionaryView<uint, DeployState>();
        private List<uint> mDeployCostItems = new List<uint>();
        private DictionaryView<uint, MatrixUpgrade> mMatrixUpgrades = new DictionaryView<uint, MatrixUpgrade>();
        private uint mMaxUpgradeLevel;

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
    }
}
