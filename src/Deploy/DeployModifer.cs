using Assets.Scripts.Common;
using PkgCS;
using PkgData;
using UnityEngine;

namespace Deploy
{
    /// <summary>
    /// The formation editor: changes the current formation and tells the views.
    /// </summary>
    public class DeployModifer : DeployModiferBase
    {
        private static DeployModifer sInstance;

        /// <summary>
        /// The editor in the scene, or a new object carrying one.
        /// </summary>
        public static DeployModifer Instance
        {
            get
            {
                if (sInstance == null)
                {
                    new GameObject("DeployModifer").AddComponent<DeployModifer>();
                }
                return sInstance;
            }
        }

        void Awake()
        {
            if (sInstance == null)
            {
                sInstance = this;
            }
        }

        void OnDestroy()
        {
            if (sInstance == this)
            {
                sInstance = null;
            }
        }

        /// <summary>The places of the formation's positions in the scene; a position's model is its first child.</summary>
        public Transform[] mPosTran = new Transform[0];

        /// <summary>The position of a role in the current formation, or -1.</summary>
        public int GetActorPosition(ulong code)
        {
            Deploy deploy = MonoSingleton<DeployManager>.GetInstance().GetCurrentDeploy(true);
            return deploy == null ? -1 : deploy.GetRolePos(code);
        }

        /// <summary>Whether the leader stands at a position of the current formation.</summary>
        public bool IsLeaderCharacterAtPos(uint pos)
        {
            Character leader = MonoSingleton<LeaderCharacterManager>.GetInstance().LeaderCharacter;
            return leader != null && GetActorPosition(leader.code) == (int)pos;
        }

        /// <summary>The leader's model in the formation scene, or null when it is not shown.</summary>
        public GameObject GetLeader()
        {
            Character leader = MonoSingleton<LeaderCharacterManager>.GetInstance().LeaderCharacter;
            int pos = leader == null ? -1 : GetActorPosition(leader.code);
            if (pos < 0 || pos >= mPosTran.Length || mPosTran[pos] == null || mPosTran[pos].childCount == 0)
            {
                return null;
            }
            return mPosTran[pos].GetChild(0).gameObject;
        }

        /// <summary>
        /// Takes the role off a position of the current formation and tells the views; the leader
        /// stays.
        /// </summary>
        public void OnDelRole(uint pos)
        {
            Deploy deploy = MonoSingleton<DeployManager>.GetInstance().GetCurrentDeploy(true);
            ulong roleID;
            if (deploy == null || !deploy.GetRoleID(pos, out roleID) || IsLeaderCharacterAtPos(pos))
            {
                return;
            }
            deploy.SetRoleID(pos, 0uL);
            NotifyPosPropChange(pos);
        }

        /// <summary>Takes a role off the current formation (see OnDelRole); a role not in it is left alone.</summary>
        public void OnClickOffDeployRole(ulong roleID)
        {
            int pos = GetActorPosition(roleID);
            if (pos >= 0)
            {
                OnDelRole((uint)pos);
            }
        }

        /// <summary>The upgrade that takes a position of the current formation to its next level, or null.</summary>
        public MatrixUpgrade GetUpgradeItem(uint pos)
        {
            Deploy deploy = MonoSingleton<DeployManager>.GetInstance().GetCurrentDeploy(true);
            if (deploy == null)
            {
                return null;
            }
            return MonoSingleton<DeployStateManager>.GetInstance().GetMatrixUpgrade(deploy.GetPosLevel(pos) + 1);
        }

        /// <summary>
        /// Asks the server to upgrade a position of the current formation, with the special item in
        /// place of the materials when useSpecialItem. Materials short: [MaterialShortage].
        /// </summary>
        public void OnUpgradePos(uint pos, bool useSpecialItem)
        {
            MatrixUpgrade upgrade = GetUpgradeItem(pos);
            if (upgrade == null)
            {
                MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("DeployUpgradeMaxLevel"));
                return;
            }
            if (!HasUpgradeMaterials(upgrade, useSpecialItem))
            {
                MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("MaterialShortage"));
                return;
            }
            CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CSID_MATRIX_UPGRADE_POS_REQ);
            msg.stBody.stCSMatrixUpgradePosReq.bPos = (byte)pos;
            msg.stBody.stCSMatrixUpgradePosReq.bUseSpecialItem = (byte)(useSpecialItem ? 1 : 0);
            MonoSingleton<UICommonManager>.GetInstance().screenLockControl.LockScreen(UIScreenLockControl.LockType.TRANSPARENT);
            MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, delegate(CSMsgResult result, CSPKG res)
            {
                OnUpgradePosRes(upgrade, useSpecialItem, result, res);
            });
        }

        private bool HasUpgradeMaterials(MatrixUpgrade upgrade, bool useSpecialItem)
        {
            BackpackManager backpack = MonoSingleton<BackpackManager>.GetInstance();
            if (useSpecialItem)
            {
                return backpack.GetBaseItemNum(upgrade.dwSpecialItemID) >= upgrade.dwSpecialItemNum;
            }
            for (int i = 0; i < upgrade.astMatrixUpgradeItem.Length; i++)
            {
                MatrixUpgradeItem item = upgrade.astMatrixUpgradeItem[i];
                if (item != null && item.dwID != 0 && backpack.GetBaseItemNum(item.dwID) < item.dwNum)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The attempt's materials are spent whatever its outcome; the position takes the level the
        /// server gives, and the views are told.
        /// </summary>
        private void OnUpgradePosRes(MatrixUpgrade upgrade, bool useSpecialItem, CSMsgResult result, CSPKG msg)
        {
            MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen();
            if (result != CSMsgResult.Success || msg == null || msg.stBody.stCSMatrixUpgradePosRes == null)
            {
                ssLogger.LogError(string.Format("Formation position upgrade failed: {0}", result));
                return;
            }
            CSMatrixUpgradePosRes res = msg.stBody.stCSMatrixUpgradePosRes;
            if (res.iResult != 0)
            {
                MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("DeployUpgradeError", res.iResult));
                return;
            }
            BackpackManager backpack = MonoSingleton<BackpackManager>.GetInstance();
            if (useSpecialItem)
            {
                backpack.RemoveBaseItem(upgrade.dwSpecialItemID, upgrade.dwSpecialItemNum);
            }
            else
            {
                for (int i = 0; i < upgrade.astMatrixUpgradeItem.Length; i++)
                {
                    MatrixUpgradeItem item = upgrade.astMatrixUpgradeItem[i];
                    if (item != null && item.dwID != 0 && item.dwNum != 0)
                    {
                        backpack.RemoveBaseItem(item.dwID, item.dwNum);
                    }
                }
            }
            Deploy deploy = MonoSingleton<DeployManager>.GetInstance().GetCurrentDeploy(true);
            if (deploy != null)
            {
                deploy.SetPosLevel(res.bPos, res.dwPosLevel);
            }
            NotifyPosPropChange(res.bPos);
            NotifyUpgradeComplete(res.bPos, res.bState);
        }

        /// <summary>
        /// Lays the current formation out in another type and tells the views.
        /// </summary>
        public void ChangeCurrentDeployType(uint deployType)
        {
            Deploy deploy = MonoSingleton<DeployManager>.GetInstance().GetCurrentDeploy(true);
            if (deploy == null)
            {
                return;
            }
            deploy.mDeployType = deployType;
            if (OnCurDeployTypeChagne != null)
            {
                OnCurDeployTypeChagne(deployType);
            }
        }
    }
}
