using System.Collections;
using System.Collections.Generic;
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

        /// <summary>
        /// A tap on a position's place (its collider) goes, in the formation view, to OnClickPos, with
        /// the unlock tip; in the hall's main view it opens the info of the role there
        /// (HallScene.CheckActorClick). Each role of the current formation is shown at its place.
        /// </summary>
        void Start()
        {
            for (int i = 0; i < mPosTran.Length; i++)
            {
                if (mPosTran[i] != null)
                {
                    uint pos = (uint)i;
                    UIEventListener.Get(mPosTran[i].gameObject).onClick = delegate(GameObject go)
                    {
                        UIHallManager hall = MonoSingleton<UIHallManager>.GetInstance();
                        if (hall.currentViewType == UIHallManager.ViewType.Deploy)
                        {
                            OnClickPos(pos, true);
                        }
                        else if (hall.currentViewType == UIHallManager.ViewType.Default && hall.hallScene != null)
                        {
                            hall.hallScene.CheckActorClick(go, UILeaderInfoTabControl.ViewType.Detail);
                        }
                    };
                }
            }
            RefreshModals();
        }

        /// <summary>Shows at each place the model of the role at that position of the current formation.</summary>
        private void RefreshModals()
        {
            for (int pos = 0; pos < mPosTran.Length; pos++)
            {
                RefreshModal((uint)pos);
            }
        }

        /// <summary>
        /// Shows at the place of a position the model of the role now there, in place of the old
        /// one (none when the position is empty).
        /// </summary>
        private void RefreshModal(uint pos)
        {
            if (pos >= mPosTran.Length || mPosTran[pos] == null)
            {
                return;
            }
            while (mPosTran[pos].childCount > 0)
            {
                Transform old = mPosTran[pos].GetChild(0);
                old.parent = null;
                Object.Destroy(old.gameObject);
            }
            Deploy deploy = MonoSingleton<DeployManager>.GetInstance().GetCurrentDeploy(true);
            Character character = deploy == null ? null : deploy.GetPosCharacter(pos);
            if (character != null)
            {
                MonoSingleton<CharacterManager>.GetInstance().CreateCharacterMesh(character, mPosTran[pos], character.Quality, "Idle",
                    Vector3.zero, Vector3.zero, 1f, -1, true, true, true, null, true, true, null, true);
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

        /// <summary>The number of positions of a formation.</summary>
        public const int PosCount = 5;

        /// <summary>Told when a position is picked for change (show false) or shown plainly again (show true).</summary>
        public OnShowPosPosFunc mOnShowPosFunc;

        /// <summary>The picked position (-1: none) and the picked role from outside the formation (0: none).</summary>
        private int mCurSelPos = -1;
        private ulong mSelOffRoleID;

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

        /// <summary>The look of the leader's model in the formation scene, or null when it is not shown.</summary>
        public Avatar GetLeaderAvatar()
        {
            GameObject leader = GetLeader();
            return leader == null ? null : leader.GetComponentInChildren<Avatar>();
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
            RefreshModal(pos);
            NotifyPosPropChange(pos);
            NotifyOffDeployRoleChange();
        }

        /// <summary>
        /// Takes a role of the current formation off it (see OnDelRole); a role outside it becomes
        /// the picked role (tapping it again unpicks it), and the views are told.
        /// </summary>
        public void OnClickOffDeployRole(ulong roleID)
        {
            int pos = GetActorPosition(roleID);
            if (pos >= 0)
            {
                OnDelRole((uint)pos);
                return;
            }
            mSelOffRoleID = (mSelOffRoleID == roleID) ? 0uL : roleID;
            NotifyDeploySelChange(mCurSelPos, -1, mSelOffRoleID);
        }

        /// <summary>The model standing at a position, for the guide (null when the position shows none).</summary>
        public GameObject GetNewbieGuideRolePosition(int pos)
        {
            GameObject place = GetNewbieGuideClickPosition(pos);
            if (place == null || place.transform.childCount == 0)
            {
                return null;
            }
            return place.transform.GetChild(0).gameObject;
        }

        /// <summary>The place of a position in the scene, whose collider takes the taps (null for no such position).</summary>
        public GameObject GetNewbieGuideClickPosition(int pos)
        {
            if (pos < 0 || pos >= mPosTran.Length || mPosTran[pos] == null)
            {
                return null;
            }
            return mPosTran[pos].gameObject;
        }

        /// <summary>
        /// A tap on a position. With a role from outside the formation picked, the role goes there
        /// (in place of the one there, unless that is the leader); with a position picked, the two
        /// positions swap their roles (the picked one tapped again unpicks it); else a position
        /// holding a role becomes the picked one. A locked position takes no role (showTips tells the
        /// player its unlock level). A change tells the views and raises ChangeCompleteEvent.
        /// </summary>
        public void OnClickPos(uint pos, bool showTips)
        {
            Deploy deploy = MonoSingleton<DeployManager>.GetInstance().GetCurrentDeploy(true);
            if (deploy == null || !MonoSingleton<DeployStateManager>.GetInstance().CheckPositionUnlock((int)pos, showTips))
            {
                return;
            }
            ulong roleID;
            bool occupied = deploy.GetRoleID(pos, out roleID);
            if (mSelOffRoleID != 0uL)
            {
                if (occupied && IsLeaderCharacterAtPos(pos))
                {
                    return;
                }
                deploy.SetRoleID(pos, mSelOffRoleID);
                ClearSelection();
                RefreshModal(pos);
                NotifyPosPropChange(pos);
                NotifyOffDeployRoleChange();
                NotifyChangeComplete();
                return;
            }
            if (mCurSelPos >= 0)
            {
                uint selPos = (uint)mCurSelPos;
                ClearSelection();
                if (selPos == pos)
                {
                    return;
                }
                ulong selRoleID;
                deploy.GetRoleID(selPos, out selRoleID);
                deploy.SetRoleID(pos, selRoleID);
                deploy.SetRoleID(selPos, roleID);
                RefreshModal(selPos);
                RefreshModal(pos);
                NotifyPosPropChange(selPos);
                NotifyPosPropChange(pos);
                NotifyChangeComplete();
                return;
            }
            if (occupied)
            {
                mCurSelPos = (int)pos;
                if (mOnShowPosFunc != null)
                {
                    mOnShowPosFunc(pos, false);
                }
                NotifyDeploySelChange(mCurSelPos, -1, 0uL);
            }
        }

        /// <summary>Takes the role at the picked position off the formation (see OnDelRole) and clears the pick.</summary>
        public void OnDelSelectRole()
        {
            if (mCurSelPos < 0)
            {
                return;
            }
            uint pos = (uint)mCurSelPos;
            ClearSelection();
            OnDelRole(pos);
        }

        /// <summary>Clears the picks, shows every position plainly and tells the views.</summary>
        private void ClearSelection()
        {
            if (mCurSelPos >= 0 && mOnShowPosFunc != null)
            {
                mOnShowPosFunc((uint)mCurSelPos, true);
            }
            mCurSelPos = -1;
            mSelOffRoleID = 0uL;
            NotifyDeploySelChange(-1, -1, 0uL);
        }

        /// <summary>Clears the picks and shows every position's model at its own size again.</summary>
        public void ResetScale()
        {
            ClearSelection();
            for (int i = 0; i < mPosTran.Length; i++)
            {
                if (mPosTran[i] != null && mPosTran[i].childCount > 0)
                {
                    mPosTran[i].GetChild(0).localScale = Vector3.one;
                }
            }
        }

        /// <summary>The teammates standing at no position of the current formation, in the character list's order.</summary>
        public List<ulong> GetOffDeployRoleIDList()
        {
            List<ulong> list = new List<ulong>();
            ListView<Character> all = MonoSingleton<CharacterManager>.GetInstance().GetAllCharacter();
            for (int i = 0; i < all.Count; i++)
            {
                if (all[i] != null && GetActorPosition(all[i].code) < 0)
                {
                    list.Add(all[i].code);
                }
            }
            return list;
        }

        /// <summary>Makes the formation at index the current one (see DeployManager) and tells the views.</summary>
        public void ChangeCurrentDeploy(int index)
        {
            if (!MonoSingleton<DeployManager>.GetInstance().SetCurrentMatrixIndex(index))
            {
                return;
            }
            ClearSelection();
            RefreshModals();
            ChangeDeployType();
            RefreshPosProperty();
            NotifyOffDeployRoleChange();
        }

        /// <summary>Tells the views that the current formation's type (already set) has changed.</summary>
        public void ChangeDeployType()
        {
            Deploy deploy = MonoSingleton<DeployManager>.GetInstance().GetCurrentDeploy(true);
            if (deploy == null)
            {
                return;
            }
            if (OnCurDeployTypeChagne != null)
            {
                OnCurDeployTypeChagne(deploy.mDeployType);
            }
            NotifyChangeComplete();
        }

        /// <summary>Tells the views to redraw every position's properties.</summary>
        public void RefreshPosProperty()
        {
            for (uint pos = 0; pos < PosCount; pos++)
            {
                NotifyPosPropChange(pos);
            }
        }

        /// <summary>
        /// Builds the model of a role of the current formation again at its position (after its
        /// look changed), replacing the old one, and tells the views.
        /// </summary>
        public IEnumerator RefreshModalCoroutine(ulong code)
        {
            int pos = GetActorPosition(code);
            Character character = MonoSingleton<CharacterManager>.GetInstance().GetCharacter(code, false);
            if (pos < 0 || pos >= mPosTran.Length || mPosTran[pos] == null || character == null)
            {
                yield break;
            }
            while (mPosTran[pos].childCount > 0)
            {
                Transform old = mPosTran[pos].GetChild(0);
                old.parent = null;
                Object.Destroy(old.gameObject);
            }
            yield return null;
            MonoSingleton<CharacterManager>.GetInstance().CreateCharacterMesh(character, mPosTran[pos], character.Quality, "Idle",
                Vector3.zero, Vector3.zero, 1f, -1, true, true, true, null, true, true, null, true);
            NotifyPosPropChange((uint)pos);
        }

        /// <summary>The win action of the model of a character table row (see ActorResRef), or empty for an unknown row.</summary>
        public string GetWinAnimationPath(uint characterID)
        {
            CharacterData data = Singleton<CharacterDataManager>.GetInstance().GetCharacterData(characterID);
            if (data == null)
            {
                return string.Empty;
            }
            return ActorResRef.GetActionFolder(data) + "/Win";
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
