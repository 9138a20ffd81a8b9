/*
 * Drives the hall panel that lists characters sitting outside the current deploy, filtered by
 * profession and sorted, with a fight value label and controls for switching and unlocking deploy
 * types. RegDelegate, reached through the characterListControlRegDelegate notification, hooks
 * DeployModifer and leader callbacks into RefreshContent, OnSelChange, OnPosPropChange and
 * HandleFightValueChange. RefreshList pulls off-deploy IDs from DeployModifer, filters and sorts
 * them, and hands them to UICharacterList, whose child order OnSelChange relies on. A type change
 * runs TypeSelectedHandler, RequestChangeDeployType, ResponseChangeDeployType and then
 * ChangeDeployTypeComplete, with mTargetDeployType, mInitDeployType and mIsAutoClose carrying
 * state across the network round trip.
 */
using Assets.Scripts.Common;
using Deploy;
using PkgCS;
using PkgData;
using System;
using System.Collections.Generic;
using UnityEngine;

public class UICharacterListControl : UIBaseControl
{
    /// <summary>
    /// When mIsFilt is false, every known character is listed; when it is true, FiltList keeps only
    /// those whose ProfessionType equals mFiltProfession.
    /// </summary>
    private CharacterProfessionType mFiltProfession;
    private bool mIsFilt;
    public GameObject closeButton;
    public UICharacterList characterList;
    public UINewDeployTypeList typeList;
    public GameObject btnOrder;
    public GameObject btnDel;
    public UILabel FightValLabel; 

    /// <summary>
    /// Only OrderType_Default makes SortList sort; any other value leaves the order that FiltList
    /// produced.
    /// </summary>
    private UICharacterListControl.OrderType mCurOrder;
    /// <summary>
    /// Role ID currently highlighted in the list; it starts at 0 and is updated by OnSelChange.
    /// </summary>
    private ulong curSelRole;
    /// <summary>
    /// Null until the first RefreshList on an active object; OnSelChange uses its indices as child
    /// indices of characterList.
    /// </summary>
    private List<ulong> mRoleIDListFilted;
    public GameObject listContent;
    public GameObject lockContent;
    public UIEventListener unlockButton;
    public UILabel lockLabel;
    public UIEventListener typeChangeButton;
    /// <summary>
    /// Deploy type most recently chosen through TypeSelectedHandler; ConfirmUnlockHandler and
    /// ResponseChangeDeployType read it after a dialog or server reply.
    /// </summary>
    private uint mTargetDeployType = 1u;
    /// <summary>
    /// Deploy type captured each time the panel opens, or 0 when there is no current deploy;
    /// CloseClickHandler reverts to it when the current type is locked.
    /// </summary>
    private uint mInitDeployType;
    /// <summary>
    /// Set by RequestChangeDeployType and read in ResponseChangeDeployType to choose between
    /// applying mTargetDeployType and restoring mInitDeployType and closing.
    /// </summary>
    private bool mIsAutoClose;
    public UICharacterListControl()
    {
    }

    protected override void OnPreInitialize()
    {
        // The notification carries a single bool in param[0]: true registers the external
        // callbacks, false removes them.
        base.RegisterNotification("characterListControlRegDelegate", new UINotificationHandler.NotificationDelgate(this.RegDelegate));
        UIEventListener.Get(this.closeButton).onClick = new UIEventListener.VoidDelegate(this.CloseClickHandler);
        UIEventListener.Get(this.btnOrder).onClick = new UIEventListener.VoidDelegate(this.OnClickOrder);
        UIEventListener.Get(this.btnDel).onClick = new UIEventListener.VoidDelegate(this.OnClickDel);
        this.typeList.SelectedEvent += new UINewDeployTypeList.DeployTypeDelegate(this.TypeSelectedHandler);
        this.unlockButton.onClick = new UIEventListener.VoidDelegate(this.UnlockClickHandler);
        this.typeChangeButton.onClick = new UIEventListener.VoidDelegate(this.TypeLickShowClickHandler);
    }

    protected override void OnInitialize()
    {
    }

    /// <summary>
    /// Runs on each opening. The type button is enabled only when multi-deploy is open and is
    /// hidden in a friend hall, and the panel always starts with the type list hidden and the
    /// character list shown.
    /// </summary>
    protected override void OnIntializeRepeat()
    {
        this.typeChangeButton.GetComponent<UIBaseButton>().SetEnable(MonoSingleton<Boot>.GetInstance().hasOpenMultiDeploy, true);
        if (FriendHallManager.IsFriendHall)
        {
            this.typeChangeButton.gameObject.SetActive(false);
        }
        else
        {
            this.typeChangeButton.gameObject.SetActive(true);
            this.typeList.RefreshContent();
        }
        Deploy.Deploy currentDeploy = MonoSingleton<DeployManager>.GetInstance().GetCurrentDeploy(false);
        if (currentDeploy != null)
        {
            // Snapshot for CloseClickHandler, which switches back to this type if the user leaves
            // on a locked one.
            this.mInitDeployType = currentDeploy.GetDeployType();
        }
        else
        {
            this.mInitDeployType = 0u;
        }
        this.SetTypeListVisible(false);
        this.SetListContentVisible(true);
    }

    private void OnEnable()
    {
    }

    private void OnDestroy()
    {
        // Removing the handlers here stops DeployModifer and the leader character from calling
        // into a destroyed component.
        this.UnregDelegete();
    }

    /// <summary>
    /// Delegate.Remove drops the last matching target-and-method entry and leaves the list
    /// unchanged when none is registered. Nothing is removed while DeployModifer.Instance is null.
    /// </summary>
    private void UnregDelegete()
    {
        if (null != DeployModifer.Instance)
        {
            DeployModiferBase roleChangeModifer = DeployModifer.Instance;
            roleChangeModifer.OnOffDeployRoleChange = (DeployModiferBase.OffDeployRoleChange)Delegate.Remove(roleChangeModifer.OnOffDeployRoleChange, new DeployModiferBase.OffDeployRoleChange(this.RefreshContent));
            DeployModiferBase selChangeModifer = DeployModifer.Instance;
            selChangeModifer.OnDeploySelChange = (DeployModiferBase.NotiryDeploySelChange)Delegate.Remove(selChangeModifer.OnDeploySelChange, new DeployModiferBase.NotiryDeploySelChange(this.OnSelChange));
            DeployModiferBase posPropModifer = DeployModifer.Instance;
            posPropModifer.OnPosPropChange = (DeployModiferBase.PosPropChange)Delegate.Remove(posPropModifer.OnPosPropChange, new DeployModiferBase.PosPropChange(this.OnPosPropChange));
            Character leaderCharacter = MonoSingleton<LeaderCharacterManager>.GetInstance().LeaderCharacter;
            leaderCharacter.onCharacterFightValueChange = (Character.CharacterEvent)Delegate.Remove(leaderCharacter.onCharacterFightValueChange, new Character.CharacterEvent(this.HandleFightValueChange));
        }
    }

    private void RegDelegate(object[] param)
    {
        // The unboxing cast throws if param[0] is not a bool.
        this.RegDelegate((bool)param[0]);
    }

    public void RegDelegate(bool reg)
    {
        // Delegate.Combine appends even when the handler is already present, so two calls with
        // true make each event invoke it twice, and one call with false removes only one copy.
        if (reg)
        {
            DeployModiferBase roleChangeModifer = DeployModifer.Instance;
            roleChangeModifer.OnOffDeployRoleChange = (DeployModiferBase.OffDeployRoleChange)Delegate.Combine(roleChangeModifer.OnOffDeployRoleChange, new DeployModiferBase.OffDeployRoleChange(this.RefreshContent));
            DeployModiferBase selChangeModifer = DeployModifer.Instance;
            selChangeModifer.OnDeploySelChange = (DeployModiferBase.NotiryDeploySelChange)Delegate.Combine(selChangeModifer.OnDeploySelChange, new DeployModiferBase.NotiryDeploySelChange(this.OnSelChange));
            DeployModiferBase posPropModifer = DeployModifer.Instance;
            posPropModifer.OnPosPropChange = (DeployModiferBase.PosPropChange)Delegate.Combine(posPropModifer.OnPosPropChange, new DeployModiferBase.PosPropChange(this.OnPosPropChange));
            Character leaderCharacter = MonoSingleton<LeaderCharacterManager>.GetInstance().LeaderCharacter;
            leaderCharacter.onCharacterFightValueChange = (Character.CharacterEvent)Delegate.Combine(leaderCharacter.onCharacterFightValueChange, new Character.CharacterEvent(this.HandleFightValueChange));
            return;
        }
        this.UnregDelegete();
    }

    private void ChangeDeployClickHandler(GameObject go)
    {
        // Moves to the next valid deploy after the current matrix index, as chosen by
        // DeployManager.
        int nextValidDeployIndex = MonoSingleton<DeployManager>.GetInstance().GetNextValidDeployIndex(MonoSingleton<DeployManager>.GetInstance().GetCurrentMatrixIndex(false));
        DeployModifer.Instance.ChangeCurrentDeploy(nextValidDeployIndex);
    }

    public override void OnBack()
    {
        Debug.Log("characterlist onback");
        // Back goes through the same checks as the close button, so a locked deploy type is
        // reverted rather than left in place.
        this.CloseClickHandler(null);
        MonoSingleton<Boot>.GetInstance().CloseWindowFlag++;
    }

    private void CloseClickHandler(GameObject go)
    {
        // A friend hall always closes. Elsewhere, closing needs a current deploy whose type has a
        // DeployState marked unlocked; a missing deploy or state counts as locked.
        bool canClose = false;
        if (FriendHallManager.IsFriendHall)
        {
            canClose = true;
        }
        else
        {
            Deploy.Deploy currentDeploy = MonoSingleton<DeployManager>.GetInstance().GetCurrentDeploy(true);
            if (currentDeploy != null)
            {
                DeployState deployState = MonoSingleton<DeployStateManager>.GetInstance().GetDeployState(currentDeploy.GetDeployType());
                if (deployState != null)
                {
                    canClose = deployState.isUnlock;
                }
            }
        }
        if (canClose)
        {
            this.Close();
        }
        else
        {
            // With isAutoClose true, the response restores mInitDeployType and closes, so the
            // panel shuts only if the server accepts the revert.
            this.RequestChangeDeployType(this.mInitDeployType, true);
            MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("DeploySaveError1"), null, 1.5f, false);
        }
    }

    private void Close()
    {
        // Clearing first returns every list item to the pool before the hall switches back to the
        // default view.
        this.characterList.Clear();
        DeployModifer.Instance.ResetScale();
        MonoSingleton<UIHallManager>.GetInstance().deployControl.SendNotification("deployControlClear", new object[0]);
        MonoSingleton<UIHallManager>.GetInstance().ChangeViewType(UIHallManager.ViewType.Default);
        Singleton<TipsManager>.GetInstance().TriggerConditionContainer(TipsConditionType.EVENT, false);
    }

    /// <summary>
    /// Also serves as the OffDeployRoleChange callback, so roster changes rebuild both the list and
    /// the fight value.
    /// </summary>
    public void RefreshContent()
    {
        this.RefreshList();
        this.RefreshFightValue();
        UIBaseButton delButton = this.btnDel.GetComponent<UIBaseButton>();
        // With a UIBaseButton, the delete button stays visible but is disabled in a friend hall;
        // without one, it is hidden there instead.
        if (delButton != null)
        {
            delButton.SetEnable(!FriendHallManager.IsFriendHall, false);
            this.btnDel.SetActive(true);
            return;
        }
        this.btnDel.SetActive(!FriendHallManager.IsFriendHall);
    }

    public void RefreshFightValue()
    {
        if (this.FightValLabel != null)
        {
            // Integer division drops the last digit: a total of 12345 displays as 1234.
            this.FightValLabel.text = (MonoSingleton<LeaderCharacterManager>.GetInstance().LeaderCharacter.totalFightValue / 10u).ToString();
        }
    }

    public void RefreshList()
    {
        // While the object is inactive nothing is rebuilt, mRoleIDListFilted included, so the list
        // stays as it was until a later refresh on an active object.
        if (!base.gameObject.activeSelf)
        {
            return;
        }
        List<ulong> offDeployRoleIDList = DeployModifer.Instance.GetOffDeployRoleIDList();
        this.mRoleIDListFilted = this.FiltList(offDeployRoleIDList);
        this.SortList();
        this.characterList.RefreshContent(this.mRoleIDListFilted);
    }

    private uint GetFightVal()
    {
        uint fightVal = 0u;
        Deploy.Deploy currentDeploy = MonoSingleton<DeployManager>.GetInstance().GetCurrentDeploy(true);
        if (currentDeploy != null)
        {
            // Sums every occupied position from 0 to PosCount - 1 before dividing, so values 15
            // and 17 give 32 / 10 = 3, not 1 + 1 = 2.
            for (uint pos = 0u; pos < DeployModifer.PosCount; pos += 1u)
            {
                Character posCharacter = currentDeploy.GetPosCharacter(pos);
                if (posCharacter != null)
                {
                    fightVal += posCharacter.GetTotalFightValue(true);
                }
            }
        }
        return fightVal / 10u;
    }

    private List<ulong> FiltList(List<ulong> listAll)
    {
        List<ulong> filtered = new List<ulong>();
        for (int i = 0; i < listAll.Count; i++)
        {
            ulong roleID = listAll[i];
            // IDs that CharacterManager cannot resolve are dropped; input order is kept, and an
            // empty input gives an empty list.
            Character character = MonoSingleton<CharacterManager>.GetInstance().GetCharacter(roleID, false);
            if (character != null)
            {
                if (!this.mIsFilt)
                {
                    filtered.Add(roleID);
                }
                else if (character.ProfessionType == this.mFiltProfession)
                {
                    filtered.Add(roleID);
                }
            }
        }
        return filtered;
    }

    private void SortList()
    {
        if (this.mCurOrder == UICharacterListControl.OrderType.OrderType_Default)
        {
            // Reorders mRoleIDListFilted in place, and RefreshList then passes it to the list
            // control.
            this.mRoleIDListFilted.Sort(new Comparison<ulong>(this.CmpCharacterDefault));
        }
    }

    /// <summary>
    /// Orders by descending fight value, then level, then quality, then role ID. For example, equal
    /// fight values with levels 10 and 12 put the level 12 character first.
    /// </summary>
    private int CmpCharacterDefault(ulong src, ulong dst)
    {
        int result = this.CmpCharacterFightValue(src, dst);
        if (result != 0)
        {
            return result;
        }
        result = this.CmpCharaterLV(src, dst);
        if (result != 0)
        {
            return result;
        }
        result = this.CmpCharaterQuality(src, dst);
        if (result != 0)
        {
            return result;
        }
        // The final tie-break puts the larger role ID first.
        if (src > dst)
        {
            return -1;
        }
        return 1;
    }

    private int CmpCharacterFightValue(ulong src, ulong dst)
    {
        Character srcCharacter = MonoSingleton<CharacterManager>.GetInstance().GetCharacter(src, false);
        Character dstCharacter = MonoSingleton<CharacterManager>.GetInstance().GetCharacter(dst, false);
        // If either character is missing, the comparison reports a tie, so the next key in
        // CmpCharacterDefault decides.
        if (srcCharacter != null && dstCharacter != null)
        {
            // Uses GetFightValue(false), not the total fight value shown in the label.
            uint srcFightValue = srcCharacter.GetFightValue(false);
            uint dstFightValue = dstCharacter.GetFightValue(false);
            if (srcFightValue > dstFightValue)
            {
                return -1;
            }
            if (srcFightValue < dstFightValue)
            {
                return 1;
            }
        }
        return 0;
    }

    private int CmpCharaterLV(ulong src, ulong dst)
    {
        Character srcCharacter = MonoSingleton<CharacterManager>.GetInstance().GetCharacter(src, false);
        Character dstCharacter = MonoSingleton<CharacterManager>.GetInstance().GetCharacter(dst, false);
        if (srcCharacter != null && dstCharacter != null)
        {
            int srcLevel = (int)srcCharacter.Level;
            int dstLevel = (int)dstCharacter.Level;
            // A higher level returns -1, so it sorts earlier.
            if (srcLevel > dstLevel)
            {
                return -1;
            }
            if (srcLevel < dstLevel)
            {
                return 1;
            }
        }
        return 0;
    }

    private int CmpCharaterQuality(ulong src, ulong dst)
    {
        Character srcCharacter = MonoSingleton<CharacterManager>.GetInstance().GetCharacter(src, false);
        Character dstCharacter = MonoSingleton<CharacterManager>.GetInstance().GetCharacter(dst, false);
        if (srcCharacter != null && dstCharacter != null)
        {
            // Quality is compared through its numeric enum value; the higher value sorts earlier.
            int srcQuality = (int)srcCharacter.QualityType;
            int dstQuality = (int)dstCharacter.QualityType;
            if (srcQuality > dstQuality)
            {
                return -1;
            }
            if (srcQuality < dstQuality)
            {
                return 1;
            }
        }
        return 0;
    }

    public void OnSelChange(int curPos, int dstPos, ulong selOffRoleID)
    {
        if (this.mRoleIDListFilted == null)
        {
            return;
        }
        // Repeated notifications for the role already highlighted are ignored.
        if (this.curSelRole == selOffRoleID)
        {
            return;
        }
        int prevIndex = -1;
        int selIndex = -1;
        // One pass finds both the old and the new position; -1 means the role is not in the
        // filtered list, for example because it was filtered out by profession.
        for (int i = 0; i < this.mRoleIDListFilted.Count; i++)
        {
            if (this.mRoleIDListFilted[i] == this.curSelRole)
            {
                prevIndex = i;
            }
            if (this.mRoleIDListFilted[i] == selOffRoleID)
            {
                selIndex = i;
            }
        }
        if (0 <= prevIndex)
        {
            // List index i is taken as child i of characterList, the order in which RefreshContent
            // created the children.
            UICharacterListItem listItem = this.characterList.transform.GetChild(prevIndex).gameObject.GetComponent<UICharacterListItem>();
            if (listItem != null)
            {
                listItem.OnSel(false);
            }
        }
        if (0 <= selIndex)
        {
            UICharacterListItem listItem = this.characterList.transform.GetChild(selIndex).gameObject.GetComponent<UICharacterListItem>();
            if (listItem != null)
            {
                listItem.OnSel(true);
            }
        }
        // Updated even when selOffRoleID was not found in the list.
        this.curSelRole = selOffRoleID;
    }

    /// <summary>
    /// Called by DeployModifer when a position's properties change; unlike RefreshFightValue and
    /// HandleFightValueChange, it does not read the leader's totalFightValue.
    /// </summary>
    public void OnPosPropChange(uint pos)
    {
        if (this.FightValLabel != null)
        {
            // This label shows the total from CharacterManager, with the divide-by-10 used
            // elsewhere.
            this.FightValLabel.text = (MonoSingleton<CharacterManager>.GetInstance().GetTotalFightVal(true) / 10u).ToString();
        }
    }

    private void OnClickOrder(GameObject go)
    {
        // A negative order value steps up by one; any other value resets to OrderType_Default.
        if ((int)this.mCurOrder < 0)
        {
            this.mCurOrder++;
        }
        else
        {
            this.mCurOrder = UICharacterListControl.OrderType.OrderType_Default;
        }
        // Lists of zero or one entry have nothing to reorder, so the refresh is skipped.
        if (this.mRoleIDListFilted.Count > 1)
        {
            this.RefreshList();
        }
    }

    private void OnClickDel(GameObject go)
    {
        DeployModifer.Instance.OnDelSelectRole();
    }

    private void OnClickAll(GameObject go)
    {
        // Each filter handler sets mIsFilt and, for a profession, mFiltProfession before calling
        // RefreshList, so FiltList reads the new choice.
        this.mIsFilt = false;
        this.RefreshList();
    }

    private void OnClickWarrior(GameObject go)
    {
        this.mIsFilt = true;
        this.mFiltProfession = CharacterProfessionType.TYPE_WARRIOR;
        this.RefreshList();
    }

    private void OnClickFlamen(GameObject go)
    {
        this.mIsFilt = true;
        this.mFiltProfession = CharacterProfessionType.TYPE_PRIEST;
        this.RefreshList();
    }

    private void OnClickMage(GameObject go)
    {
        this.mIsFilt = true;
        this.mFiltProfession = CharacterProfessionType.TYPE_MAGE;
        this.RefreshList();
    }

    private void OnClickSagittary(GameObject go)
    {
        this.mIsFilt = true;
        this.mFiltProfession = CharacterProfessionType.TYPE_SWORDSMAN;
        this.RefreshList();
    }

    private void OnClickAssassin(GameObject go)
    {
        this.mIsFilt = true;
        this.mFiltProfession = CharacterProfessionType.TYPE_RANGER;
        this.RefreshList();
    }

    public GameObject GetNewbieGuideTeammateListItem(uint resId)
    {
        // Forwards to the list, where resId 0 matches any occupied item.
        return this.characterList.GetNewbieGuideTeammateListItem(resId);
    }

    private void TypeSelectedHandler(uint id, bool forceRefresh)
    {
        // Re-selecting the current type only closes the type list, unless forceRefresh, as set
        // after an unlock, requests a full pass.
        if (MonoSingleton<DeployManager>.GetInstance().GetCurrentDeploy(false).GetDeployType() != id || forceRefresh)
        {
            // Stored for ConfirmUnlockHandler and ResponseChangeDeployType, which act on this type
            // after a dialog or network reply.
            this.mTargetDeployType = id;
            MatrixType matrixType = MonoSingleton<DeployStateManager>.GetInstance().GetMatrixType(id);
            DeployState deployState = MonoSingleton<DeployStateManager>.GetInstance().GetDeployState(id);
            if (deployState != null)
            {
                // A locked type is applied locally without a server request and shows the lock
                // panel. Only unlock types 2 and 3 show the unlock button, matching the two types
                // UnlockClickHandler offers.
                if (matrixType != null && !deployState.isUnlock)
                {
                    switch (matrixType.bUnlockType)
                    {
                        case 1:
                            this.lockLabel.text = Localization.instance.Get("DeployStateUnlockLabel1", new object[]
							{
								matrixType.dwUnlockParam
							});
                            this.unlockButton.gameObject.SetActive(false);
                            break;
                        case 2:
                            this.lockLabel.text = Localization.instance.Get("DeployStateUnlockLabel2", new object[]
							{
								matrixType.dwUnlockParam
							});
                            this.unlockButton.gameObject.SetActive(true);
                            break;
                        case 3:
                            this.lockLabel.text = Localization.instance.Get("DeployStateUnlockLabel3", new object[]
							{
								matrixType.dwUnlockParam
							});
                            this.unlockButton.gameObject.SetActive(true);
                            break;
                        case 4:
                            {
                                // Type 4 names a dungeon by its unlock parameter; if no such
                                // dungeon exists, the label is cleared.
                                DungeonInfo dungeonInfo = Singleton<DungeonDataManager>.GetInstance().GetDungeonInfo((ushort)matrixType.dwUnlockParam);
                                if (dungeonInfo != null)
                                {
                                    this.lockLabel.text = Localization.instance.Get("DeployStateUnlockLabel4", new object[]
									{
										StringHelper.BytesToString(dungeonInfo.szDisplayName)
									});
                                }
                                else
                                {
                                    this.lockLabel.text = null;
                                }
                                this.unlockButton.gameObject.SetActive(false);
                                break;
                            }
                        default:
                            this.lockLabel.text = null;
                            this.unlockButton.gameObject.SetActive(false);
                            ssLogger.LogError(string.Format("TypeSelectedHandlerError id = {0}, unlockType = {1}", id, matrixType.bUnlockType));
                            break;
                    }
                    // Passing isUnlock false shows lockContent; the type list selection is
                    // confirmed only when this was not a forced refresh.
                    this.ChangeDeployTypeComplete(id, false, !forceRefresh);
                    return;
                }
                // An unlocked type needs the server to accept the switch before
                // ChangeDeployTypeComplete runs.
                this.RequestChangeDeployType(id, false);
            }
            else
            {
                // With no DeployState, the type is treated as locked and applied locally.
                this.ChangeDeployTypeComplete(id, false, !forceRefresh);
            }
        }
        else
        {
            this.SetTypeListVisible(false);
        }
    }

    public void RequestChangeDeployType(uint type, bool isAutoClose)
    {
        this.mIsAutoClose = isAutoClose;
        // The screen stays locked until ResponseChangeDeployType unlocks it.
        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.LockScreen(UIScreenLockControl.LockType.NETWORK, string.Empty, false);
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CSID_MATRIX_SWITCH_TYPE_REQ);
        CSMatrixSwitchTypeReq switchTypeReq = msg.stBody.stCSMatrixSwitchTypeReq;
        switchTypeReq.iMatrixSaveDataIndex = 0;
        switchTypeReq.iMatrixType = (int)type;
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, new CSMsgDelegate(this.ResponseChangeDeployType), false, null);
    }

    private void ResponseChangeDeployType(CSMsgResult result, CSPKG msg)
    {
        // The unlock comes before any check, so failed or mismatched replies still release the
        // screen.
        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen(false);
        if (result == CSMsgResult.Success && msg != null && msg.stHead.dwCmd == 905u)
        {
            CSMatrixSwitchTypeRes res = msg.stBody.stCSMatrixSwitchTypeRes;
            if (res == null)
            {
                ssLogger.LogError("res is null");
                return;
            }
            ssLogger.Log(string.Format("cmd is {0}, result is {1}", msg.stHead.dwCmd, res.iResult));
            // Non-zero results, and replies carrying another command ID, change nothing.
            if (res.iResult == 0)
            {
                // The normal path records the target type and shows the unlocked list; the
                // auto-close path restores the type from when the panel opened, then closes.
                if (!this.mIsAutoClose)
                {
                    MonoSingleton<DeployManager>.GetInstance().GetCurrentDeploy(false).mDeployType = this.mTargetDeployType;
                    this.ChangeDeployTypeComplete(this.mTargetDeployType, true, true);
                    return;
                }
                MonoSingleton<DeployManager>.GetInstance().GetCurrentDeploy(false).mDeployType = this.mInitDeployType;
                this.Close();
            }
        }
    }

    private void ChangeDeployTypeComplete(uint id, bool isUnlock, bool resetTypeList)
    {
        // The type is written to the current deploy before DeployModifer rebuilds positions, and
        // the fight label is refreshed afterwards.
        this.SetListContentVisible(isUnlock);
        MonoSingleton<DeployManager>.GetInstance().GetCurrentDeploy(false).mDeployType = id;
        DeployModifer.Instance.ChangeDeployType();
        DeployModifer.Instance.RefreshPosProperty();
        this.RefreshFightValue();
        if (resetTypeList)
        {
            this.typeList.ConfirmSelected(id);
        }
        this.SetTypeListVisible(false);
    }

    private void SetListContentVisible(bool value)
    {
        // Exactly one of the unlocked list and the lock panel is active at any time.
        this.listContent.SetActive(value);
        this.lockContent.SetActive(!value);
    }

    private void UnlockClickHandler(GameObject go)
    {
        // Acts on the type list's selected item; without one, the click is ignored.
        if (this.typeList == null || this.typeList.selectedItem == null)
        {
            return;
        }
        uint id = this.typeList.selectedItem.id;
        MatrixType matrixType = MonoSingleton<DeployStateManager>.GetInstance().GetMatrixType(id);
        DeployState deployState = MonoSingleton<DeployStateManager>.GetInstance().GetDeployState(id);
        if (matrixType != null && deployState != null)
        {
            // Types 2 and 3 ask for confirmation, showing the cost and name; type 4 does nothing
            // here, and any other type is logged.
            switch (matrixType.bUnlockType)
            {
                case 2:
                    MonoSingleton<UICommonManager>.GetInstance().messageBoxControl.ShowMessage(Localization.instance.Get("DeployStateUnlockTip1", new object[]
					{
						matrixType.dwUnlockParam,
						StringHelper.BytesToString(matrixType.szName)
					}), UIMessageBox.Type.OKCancel, new UIMessageBox.ConfirmDelegate(this.ConfirmUnlockHandler), null, null, null);
                    return;
                case 3:
                    MonoSingleton<UICommonManager>.GetInstance().messageBoxControl.ShowMessage(Localization.instance.Get("DeployStateUnlockTip2", new object[]
					{
						matrixType.dwUnlockParam,
						StringHelper.BytesToString(matrixType.szName)
					}), UIMessageBox.Type.OKCancel, new UIMessageBox.ConfirmDelegate(this.ConfirmUnlockHandler), null, null, null);
                    return;
                case 4:
                    break;
                default:
                    ssLogger.LogError(string.Format("UnlockClickHandler id = {0}, unlockType = {1}", id, matrixType.bUnlockType));
                    break;
            }
        }
        else
        {
            ssLogger.LogError(string.Format("UnlockClickHandler id = {0}", id));
        }
    }

    private void ConfirmUnlockHandler(UIMessageBox mb)
    {
        bool flag = false;
        // The type comes from mTargetDeployType, set by the last TypeSelectedHandler pass, not
        // from the type list's selection.
        MatrixType matrixType = MonoSingleton<DeployStateManager>.GetInstance().GetMatrixType(this.mTargetDeployType);
        if (matrixType != null)
        {
            // Type 2 checks money and type 3 checks diamonds against the unlock parameter; any
            // other type leaves flag false, and nothing is sent.
            switch (matrixType.bUnlockType)
            {
                case 2:
                    flag = UITools.CheckMoney((int)matrixType.dwUnlockParam);
                    break;
                case 3:
                    flag = UITools.CheckDiamond((int)matrixType.dwUnlockParam);
                    break;
            }
        }
        if (flag)
        {
            MonoSingleton<UICommonManager>.GetInstance().screenLockControl.LockScreen(UIScreenLockControl.LockType.NETWORK, string.Empty, false);
            CSPKG cSPKG = ssProtocolUtility.BuildCSPKG(CSCMDID.CSID_MATRIX_UNLOCK_REQ);
            CSMatrixUnlockReq unlockReq = cSPKG.stBody.stCSMatrixUnlockReq;
            unlockReq.iMatrixType = (int)this.mTargetDeployType;
            MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref cSPKG, new CSMsgDelegate(this.ResponseMatrixUnlock), false, null);
        }
    }

    private void ResponseMatrixUnlock(CSMsgResult result, CSPKG msg)
    {
        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen(false);
        if (result == CSMsgResult.Success && msg != null && msg.stHead.dwCmd == 792u)
        {
            CSMatrixUnlockRes stCSMatrixUnlockRes = msg.stBody.stCSMatrixUnlockRes;
            if (stCSMatrixUnlockRes == null)
            {
                ssLogger.LogError("res is null");
                return;
            }
            ssLogger.Log(string.Format("cmd is {0}, result is {1}", msg.stHead.dwCmd, stCSMatrixUnlockRes.iResult));
            if (stCSMatrixUnlockRes.iResult == 0)
            {
                // On success, the type is marked unlocked in both the type list and its
                // DeployState, then re-selected with forceRefresh, so TypeSelectedHandler now
                // takes the unlocked branch and requests the switch.
                DeployState deployState = MonoSingleton<DeployStateManager>.GetInstance().GetDeployState((uint)stCSMatrixUnlockRes.iMatrixType);
                if (deployState != null)
                {
                    this.typeList.Unlock((uint)stCSMatrixUnlockRes.iMatrixType);
                    deployState.isUnlock = true;
                    this.TypeSelectedHandler((uint)stCSMatrixUnlockRes.iMatrixType, true);
                }
            }
            else if (stCSMatrixUnlockRes.iResult == 10900)
            {
                MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("DungeonDeny"), null, 1.5f, false);
            }
            else
            {
                // Other non-zero results are passed on to CheckAccountBlocked.
                NetworkMsgHandler.CheckAccountBlocked(stCSMatrixUnlockRes.iResult);
            }
        }
    }

    private void TypeLickShowClickHandler(GameObject go)
    {
        // Without multi-deploy, the type list never opens and a tip is shown instead.
        if (MonoSingleton<Boot>.GetInstance().hasOpenMultiDeploy)
        {
            this.SetTypeListVisible(!this.typeList.GetVisible());
            return;
        }
        MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("COOMING_SOON"), null, 1.5f, false);
    }

    private void SetTypeListVisible(bool value)
    {
        this.typeList.SetVisible(value);
    }

    private void HandleFightValueChange()
    {
        // Uses the same divide-by-10 display as RefreshFightValue and runs when the leader's fight
        // value changes.
        if (this.FightValLabel != null)
        {
            this.FightValLabel.text = (MonoSingleton<LeaderCharacterManager>.GetInstance().LeaderCharacter.totalFightValue / 10u).ToString();
        }
    }

    private enum OrderType
    {
        OrderType_Default,
        OrderType_Count
    }
}
