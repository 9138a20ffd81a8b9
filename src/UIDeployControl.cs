/*
 * Runs the overlay for the deploy positions: delete and upgrade buttons, bonus and hatred labels,
 * selection markers and profession icons. Each widget follows its position's transform from
 * DeployModifer. OnInitialize subscribes to the DeployModifer events that drive the refreshes, and
 * OnDispose removes the same handlers. Clicked buttons are mapped back to a slot index by their
 * place in the arrays. An upgrade goes through several steps. The button opens upgradePanel, its
 * confirm event calls DeployModifer.OnUpgradePos, and the completion event shows the result in
 * upgradeTipPanel. Two UI notifications clear the tip panel and toggle the upgrade buttons'
 * colliders.
 */
using Assets.Scripts.Common;
using Deploy;
using PkgCS;
using PkgData;
using System;
using UnityEngine;

public class UIDeployControl : UIBaseControl
{
    /// <summary>
    /// Each per-slot array is indexed by position. Loops run up to DeployModifer.PosCount, so every
    /// array must hold at least that many entries.
    /// </summary>
    public GameObject[] delButton = new GameObject[5];
    public GameObject[] upgradeButton = new GameObject[5];
    public UILabel[] labels = new UILabel[5];
    public UILabel[] hatredLabels = new UILabel[5];
    public GameObject[] selFlag = new GameObject[5];
    public GameObject[] dstFlag = new GameObject[5];
    public UIFollowTarget[] followTargets = new UIFollowTarget[5];
    public UISprite[] jobSprites = new UISprite[5];

    public UIDeployUpgradePanel upgradePanel;

    public GameObject[] lockStates = new GameObject[5];

    public UIDeployUpgradeTipPanel upgradeTipPanel;

    public Color lockLabelColor;

    public Color unlockLabelColor;

    public GameObject[] svrLockStates = new GameObject[5];

    public GameObject[] svrUnlockStates = new GameObject[5];

    protected override void OnPreInitialize()
    {
        // These notification handlers take object[] and forward to the public overloads further
        // down.
        base.RegisterNotification("deployControlClear", new UINotificationHandler.NotificationDelgate(Clear));
        base.RegisterNotification("ChangeUpgradeBtnCollider", new UINotificationHandler.NotificationDelgate(ChangeUpgradeBtnCollider));
        
        // Both buttons of a slot share one handler each; the slot is recovered later with GetPos.
        for (int i = 0; i < DeployModifer.PosCount; i++)
        {
            UIEventListener.Get(this.delButton[i]).onClick = new UIEventListener.VoidDelegate(this.DelClickHandler);
            UIEventListener.Get(this.upgradeButton[i]).onClick = new UIEventListener.VoidDelegate(this.UpgradeClickHandler);
        }
    }

    protected override void OnInitialize()
    {
        this.upgradePanel.Initialize();
        this.upgradePanel.ConfirmEvent += new UIDeployUpgradePanel.DeployUpgradePanelDelegate(this.ConfirmUpgrade);
        this.upgradeTipPanel.Initialize();
        DeployModifer.Instance.mOnShowPosFunc += new OnShowPosPosFunc(this.OnShowPos);
        DeployModifer.Instance.OnPosPropChange += new DeployModiferBase.PosPropChange(this.PosPropChange);
        DeployModifer.Instance.OnDeploySelChange += new DeployModiferBase.NotiryDeploySelChange(this.OnSelChange);
        DeployModifer.Instance.UpgradeCompleteEvent += new DeployModiferBase.DeployUpgradeComplete(this.UpgradeCompleteHandler);
        DeployModifer.Instance.ChangeCompleteEvent += new DeployModiferBase.DeployChangeComplete(this.ChangeCompleteHandler);

        // Each follow target keeps its overlay on the slot's transform, projecting from the main
        // camera onto the hall UI camera with no offset.
        for (int i = 0; i < DeployModifer.PosCount; i++)
        {
            this.followTargets[i].gameCamera = Camera.main;
            this.followTargets[i].uiCamera = MonoSingleton<UIHallManager>.GetInstance().uiCamera;
            this.followTargets[i].target = DeployModifer.Instance.mPosTran[i];
            this.followTargets[i].targetOffset = Vector3.zero;
        }
    }

    /// <summary>
    /// Runs on each re-open: an upgrade panel left open is closed and the lock and upgrade states
    /// are read again.
    /// </summary>
    protected override void OnIntializeRepeat()
    {
        this.upgradePanel.Close();
        SetEnable();
    }

    /// <summary>
    /// Recomputes upgrade availability for every slot. The global deploy unlock starts the result,
    /// the friend hall forces it off, and otherwise it is combined with the current deploy type's
    /// isUnlock. When there is no deploy or no state, the global unlock stands alone.
    /// </summary>
    private void SetEnable()
    {
        bool enable = Singleton<UnlockDataManager>.GetInstance().CheckUnlock(UNLOCK_ID_MACRO.DEPLOY, false, -1);
        if (FriendHallManager.IsFriendHall)
        {
            enable = false;
        }
        else
        {
            Deploy.Deploy currentDeploy = MonoSingleton<DeployManager>.GetInstance().GetCurrentDeploy(true);
            if (currentDeploy != null)
            {
                DeployState deployState = MonoSingleton<DeployStateManager>.GetInstance().GetDeployState(currentDeploy.GetDeployType());
                if (deployState != null)
                {
                    enable = (enable && deployState.isUnlock);
                }
            }
        }
        for (int i = 0; i < this.upgradeButton.Length; i++)
        {
            // A slot is upgradable only if the feature is enabled and that position is unlocked;
            // the label colour follows the same test.
            bool upgradable = enable && MonoSingleton<DeployStateManager>.GetInstance().CheckPositionUnlock(i, false);
            this.upgradeButton[i].SetActive(upgradable);
            this.labels[i].color = (upgradable ? this.unlockLabelColor : this.lockLabelColor);
        }
        if (null != this.svrLockStates)
        {
            for (int j = 0; j < this.svrLockStates.Length; j++)
            {
                GameObject lockState = this.svrLockStates[j];
                if (null != lockState)
                {
                    // Server lock and server unlock markers are exact opposites for each slot.
                    // Each array and each entry may be missing and is then skipped.
                    lockState.SetActive(!MonoSingleton<DeployStateManager>.GetInstance().CheckPositionSrvUnlock(j));
                }
            }
        }
        if (null != this.svrUnlockStates)
        {
            for (int k = 0; k < this.svrUnlockStates.Length; k++)
            {
                GameObject unlockState = this.svrUnlockStates[k];
                if (null != unlockState)
                {
                    unlockState.SetActive(MonoSingleton<DeployStateManager>.GetInstance().CheckPositionSrvUnlock(k));
                }
            }
        }
        if (null != this.lockStates)
        {
            for (int l = 0; l < this.lockStates.Length; l++)
            {
                if (null != this.lockStates[l])
                {
                    // The local lock overlay depends only on the position unlock and ignores the
                    // feature-level enable.
                    bool unlocked = MonoSingleton<DeployStateManager>.GetInstance().CheckPositionUnlock(l, false);
                    this.lockStates[l].SetActive(!unlocked);
                }
            }
        }
    }

    protected override void OnDispose()
    {
        // Guarded so disposal still works when the modifier instance is already gone; each removed
        // handler matches one added in OnInitialize.
        if (null != DeployModifer.Instance)
        {
            DeployModifer.Instance.mOnShowPosFunc -= new OnShowPosPosFunc(this.OnShowPos);
            DeployModifer.Instance.OnPosPropChange -= new DeployModiferBase.PosPropChange(this.PosPropChange);
            DeployModifer.Instance.OnDeploySelChange -= new DeployModiferBase.NotiryDeploySelChange(this.OnSelChange);
            DeployModifer.Instance.UpgradeCompleteEvent -= new DeployModiferBase.DeployUpgradeComplete(this.UpgradeCompleteHandler);
            DeployModifer.Instance.ChangeCompleteEvent -= new DeployModiferBase.DeployChangeComplete(this.ChangeCompleteHandler);
        }
    }

    void OnDestroy()
    {

    }
    /// <summary>
    /// picking is set when a slot is picked and either a role is being taken off or a target exists.
    /// Then only the picked slot is marked, and only when no role is being taken off.
    /// </summary>
    public void OnSelChange(int curPos, int dstPos, ulong selOffRoleID)
    {
        Deploy.Deploy currentDeploy = MonoSingleton<DeployManager>.GetInstance().GetCurrentDeploy(true);
        if (currentDeploy == null)
        {
            return;
        }
        bool picking = false;
        if (0 <= curPos && (selOffRoleID != 0uL || 0 <= dstPos))
        {
            picking = true;
        }
        // Every marker is cleared first, so only the flags set below stay visible. Locked
        // positions are never flagged.
        for (uint pos = 0u; pos < DeployModifer.PosCount; pos += 1u)
        {
            this.selFlag[pos].SetActive(false);
            this.dstFlag[pos].SetActive(false);
        }
        for (uint pos = 0u; pos < DeployModifer.PosCount; pos += 1u)
        {
            if (MonoSingleton<DeployStateManager>.GetInstance().CheckPositionUnlock((int)pos, false))
            {
                if (picking)
                {
                    this.selFlag[pos].SetActive((int)pos == curPos && 0uL == selOffRoleID);
                }
                else
                {
                    // When no slot is picked but a role is being taken off, every unlocked slot
                    // becomes a target except the one holding the leader. An empty slot, where
                    // GetRoleID fails, also counts as a target.
                    if (selOffRoleID != 0uL)
                    {
                        ulong roleID = 0uL;
                        if (currentDeploy.GetRoleID(pos, out roleID))
                        {
                            this.dstFlag[pos].SetActive(roleID != MonoSingleton<LeaderCharacterManager>.GetInstance().LeaderCharacter.code);
                        }
                        else
                        {
                            this.dstFlag[pos].SetActive(true);
                        }
                    }
                    else if (0 <= curPos)
                    {
                        this.selFlag[pos].SetActive((int)pos == curPos);
                        this.dstFlag[pos].SetActive((int)pos != curPos);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Refreshes everything shown for one slot after its properties change: bonus text, upgrade
    /// button state, hatred label, visibility by deploy type, an open upgrade panel and the
    /// profession icon.
    /// </summary>
    public void PosPropChange(uint pos)
    {
        string desc = string.Empty;
        Deploy.Deploy currentDeploy = MonoSingleton<DeployManager>.GetInstance().GetCurrentDeploy(true);
        if (currentDeploy == null)
        {
            return;
        }
        uint posLevel = currentDeploy.GetPosLevel(pos);
        string posAddtionDescription = currentDeploy.GetPosAddtionDescription(pos, ": ");
        if (posAddtionDescription != null)
        {
            desc += posAddtionDescription;
        }
        this.labels[pos].text = desc;
        uint maxLevel = currentDeploy.GetMaxLevel();
        // A max level of 0 is treated as uncapped, so the button stays enabled and keeps the
        // upgrade text.
        if (posLevel < maxLevel || maxLevel == 0u)
        {
            this.upgradeButton[pos].GetComponent<UIBaseButton>().SetEnable(true, false);
            this.upgradeButton[pos].GetComponent<UIBaseButton>().SetText(Localization.instance.Get("DeployModifyUpgradeButton"));
        }
        else
        {
            this.upgradeButton[pos].GetComponent<UIBaseButton>().SetEnable(false, true);
            this.upgradeButton[pos].GetComponent<UIBaseButton>().SetText(Localization.instance.Get("DeployModifyMaxLevel"));
        }
        desc = string.Empty;
        DungeonAwardType dungeonAwardType = DungeonAwardType.TYPE_INVALID;
        float money = 0f;
        if (currentDeploy.GetMoney(pos, out money) && currentDeploy.GetMoneyType(pos, out dungeonAwardType))
        {
            desc += money;
        }
        // Hatred is shown divided by 100; for example, 3150 appears as 31.5. Values above 2500 use
        // the first gradient pair, values below it use the second, and exactly 2500 stays white.
        uint hatred = currentDeploy.GetDisplayHatred(pos);
        Color textColor;
        Color textColormin;
        if (2500u < hatred)
        {
            textColor = new Color(1f, 0.6901961f, 0.2f);
            textColormin = new Color(1f, 0.32941177f, 0f);
        }
        else if (2500u > hatred)
        {
            textColor = new Color(0.9254902f, 0.99215686f, 0.41960785f);
            textColormin = new Color(0.4627451f, 0.7411765f, 0.011764706f);
        }
        else
        {
            textColor = new Color(1f, 1f, 1f);
            textColormin = new Color(1f, 1f, 1f);
        }
        desc = Localization.instance.Get("CommModifyHatredLabelLow", new object[]
		{
			hatred / 100f
		});
        this.hatredLabels[pos].text = desc;
        // The base colour is reset before the gradient is applied, because the same labels are
        // reused on every refresh.
        this.hatredLabels[pos].color = new Color(1f, 1f, 1f);
        this.hatredLabels[pos].gradientTop = textColor;
        this.hatredLabels[pos].gradientBottom = textColormin;
        this.hatredLabels[pos].applyGradient = true;
        // The hatred label is visible only on slots the server has unlocked.
        this.hatredLabels[pos].gameObject.SetActive(MonoSingleton<DeployStateManager>.GetInstance().CheckPositionSrvUnlock((int)pos));
        // Deploy type 0 hides the upgrade button and the whole bonus label group. For any other
        // type they are shown first and then SetEnable runs. That call may hide the button again
        // and refreshes every slot, not just this one.
        if (currentDeploy.mDeployType == 0u)
        {
            this.upgradeButton[pos].SetActive(false);
            this.labels[pos].gameObject.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            this.upgradeButton[pos].SetActive(true);
            this.labels[pos].gameObject.transform.parent.gameObject.SetActive(true);
            SetEnable();
        }
        if (this.upgradePanel.gameObject.activeSelf)
        {
            MatrixUpgrade upgradeItem = DeployModifer.Instance.GetUpgradeItem(pos);
            // Unlike the button check above, a max level of 0 closes the panel here, because a
            // uint posLevel is never below 0.
            if (posLevel < maxLevel)
            {
                this.upgradePanel.Show((int)pos, upgradeItem);
            }
            else
            {
                this.upgradePanel.Close();
            }
        }
        Character character = currentDeploy.GetPosCharacter(pos);
        if (character != null)
        {
            this.jobSprites[pos].spriteName = character.ProfessionIcon;
        }
        else
        {
            this.jobSprites[pos].spriteName = string.Empty;
        }
    }

    /// <summary>
    /// state 1 builds the success tip, state 0 the "keep" tip, and any other value the failure tip.
    /// Slots are shown 1-based (pos + 1) with the new level. On success, the bonus description is
    /// split at its first ": " into name and value. For example, "Attack: +5%" gives "Attack" and
    /// "+5%". If the description is empty, tip stays null and is passed on as null.
    /// </summary>
    private void UpgradeCompleteHandler(int pos, int state)
    {
        uint posLevel = MonoSingleton<DeployManager>.GetInstance().GetCurrentDeploy(false).GetPosLevel((uint)pos);
        string tip = null;
        if (state == 1)
        {
            Deploy.Deploy currentDeploy = MonoSingleton<DeployManager>.GetInstance().GetCurrentDeploy(true);
            if (currentDeploy == null)
            {
                return;
            }
            string posAddtionDescription = currentDeploy.GetPosAddtionDescription((uint)pos, ": ");
            if (!string.IsNullOrEmpty(posAddtionDescription))
            {
                int separatorIndex = posAddtionDescription.IndexOf(": ");
                tip = string.Format(Localization.instance.Get("DeployUpgradeSuccessTip"), new object[]
				{
					pos + 1,
					posLevel,
					posAddtionDescription.Substring(0, separatorIndex),
					posAddtionDescription.Substring(separatorIndex + 2)
				});
            }
        }
        else if (state == 0)
        {
            tip = string.Format(Localization.instance.Get("DeployUpgradeKeepTip"), pos + 1, posLevel);
        }
        else
        {
            tip = string.Format(Localization.instance.Get("DeployUpgradeFailedTip"), pos + 1, posLevel);
        }
        this.upgradeTipPanel.ShowTips(tip, state);
    }

    /// <summary>
    /// After a role swap, rewrites the profession icon of every slot, clearing it where no
    /// character stands.
    /// </summary>
    private void ChangeCompleteHandler()
    {
        Deploy.Deploy currentDeploy = MonoSingleton<DeployManager>.GetInstance().GetCurrentDeploy(true);
        if (currentDeploy == null)
        {
            return;
        }
        for (uint pos = 0u; pos < DeployModifer.PosCount; pos += 1u)
        {
            Character character = currentDeploy.GetPosCharacter(pos);
            if (character == null)
            {
                this.jobSprites[pos].spriteName = string.Empty;
            }
            else
            {
                this.jobSprites[pos].spriteName = character.ProfessionIcon;
            }
        }
    }

    /// <summary>
    /// The leader's slot never shows the delete button. Other slots show it only when show is
    /// false.
    /// </summary>
    private void OnShowPos(uint pos, bool show)
    {
        if (DeployModifer.Instance.IsLeaderCharacterAtPos(pos))
        {
            this.delButton[pos].SetActive(false);
        }
        else
        {
            this.delButton[pos].SetActive(!show);
        }
    }

    /// <summary>
    /// The checks run in order: server unlock of the team-upgrade activity, then a current deploy,
    /// then its state. A locked state shows a bubble tip instead. At max level the click shows a
    /// 1.5 s bubble rather than the panel.
    /// </summary>
    private void UpgradeClickHandler(GameObject go)
    {
        if (!MonoSingleton<Boot>.GetInstance().IsServerUnlock(ActivityBattleID.BAT_DUNGEON_TEAM_UPGRADE, true))
        {
            return;
        }
        Deploy.Deploy currentDeploy = MonoSingleton<DeployManager>.GetInstance().GetCurrentDeploy(true);
        if (currentDeploy == null)
        {
            return;
        }
        DeployState deployState = MonoSingleton<DeployStateManager>.GetInstance().GetDeployState(currentDeploy.GetDeployType());
        if (deployState == null)
        {
            return;
        }
        if (deployState.isUnlock)
        {
            int pos = this.GetPos(this.upgradeButton, go);
            uint posLevel = currentDeploy.GetPosLevel((uint)pos);
            uint maxLevel = currentDeploy.GetMaxLevel();
            if (posLevel < maxLevel)
            {
                this.upgradePanel.Show(pos, DeployModifer.Instance.GetUpgradeItem((uint)pos));
            }
            else
            {
                MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("DeployUpgradeMaxLevel"), null, 1.5f, false);
            }
        }
        else
        {
            MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("DeployUpgradeUnlockLabel"), null, 1.5f, false);
        }
    }

    private void ConfirmUpgrade(int pos, bool useSpecialItem)
    {
        // A negative position from the panel is ignored.
        if (0 <= pos)
        {
            DeployModifer.Instance.OnUpgradePos((uint)pos, useSpecialItem);
        }
    }

    private void DelClickHandler(GameObject go)
    {
        int pos = this.GetPos(this.delButton, go);
        if (0 <= pos)
        {
            DeployModifer.Instance.OnDelRole((uint)pos);
        }
    }
    /// <summary>
    /// Matches by reference and returns the array index, or -1 when the object is not in the array.
    /// </summary>
    private int GetPos(GameObject[] objs, GameObject obj)
    {
        for (int i = 0; i < objs.Length; i++)
        {
            if (objs[i] == obj)
            {
                return i;
            }
        }
        return -1;
    }

    public GameObject GetNewbieGuideUpgradeGameObject()
    {
        // The leader's slot index is used directly as an array index, so the leader must be on a
        // slot.
        int actorPosition = DeployModifer.Instance.GetActorPosition(MonoSingleton<LeaderCharacterManager>.GetInstance().LeaderCharacter.code);
        return this.upgradeButton[actorPosition];
    }

    public GameObject GetNewbieGuideUpgradeDescGameObject()
    {
        int actorPosition = DeployModifer.Instance.GetActorPosition(MonoSingleton<LeaderCharacterManager>.GetInstance().LeaderCharacter.code);
        return this.labels[actorPosition].gameObject;
    }

    public GameObject GetNewbieGuideUpgradeConfirmGameObject()
    {
        return this.upgradePanel.confirmButton;
    }

    private void Clear(object[] param)
    {
        Clear();
    }

    public void Clear()
    {
        upgradeTipPanel.Clear();
    }

    public GameObject GetUpgradeCloseButton()
    {
        // Uses Unity's object truthiness, so a destroyed panel also yields null.
        if(upgradePanel)
            return upgradePanel.closeButton;
        return null;
    }

    private void ChangeUpgradeBtnCollider(object[] value)
    {
        // Expects value[0] to be a boxed bool; any other type fails the unboxing cast.
        ChangeUpgradeBtnCollider((bool)value[0]);
    }

    public void ChangeUpgradeBtnCollider(bool value)
    {
        for (int i = 0; i < upgradeButton.Length; ++i)
        {
            if (null != upgradeButton[i])
            {
                // Only the BoxCollider is toggled, so the buttons stay visible while they stop or
                // resume taking input; buttons without one are skipped.
                BoxCollider collider = upgradeButton[i].GetComponent<BoxCollider>();

                if (null != collider)
                {
                    collider.enabled = value;
                }
            }
        }
    }
}
