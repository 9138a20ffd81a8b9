/*
 * Drives the create-role screen that sits on the shared role-group base control. InitRoleGroup
 * turns each usable profession record into a preview MainRole in m_AllRoles, and RefreshStars
 * shows the current profession's stats on the sliders and its icon prefab. The next-step button
 * checks the profession gates before switching the view to customization. CreateRole builds the
 * new role, keeps it in tempRole and sends the create request. CreateRolebySrv completes tempRole
 * from the reply, registers it with the leader and choose-role managers, and then sends a role
 * login for the new ID.
 */
using UnityEngine;
using Assets.Scripts.Common;
using PkgCS;
using PkgData;

public class UICreateRoleControl : UIRoleGroupControl
{
    /// <summary>
    /// Serves two roles: the level that existing roles must reach before the mage profession can be
    /// chosen, and the RoleLevel given to every preview role.
    /// </summary>
    const uint sagittaryLevelLimit = 10;

    public delegate void CreateRoleEvent();
    public CreateRoleEvent onBackChooseRole;
    public CreateRoleEvent onSwitchCustomControl;

    /// <summary>
    /// RefreshStars reads entry bProfession - 1 of this list, so profession 3 reads index 2.
    /// </summary>
    ListView<RoleProfession> m_Professions;

    /// <summary>
    /// Holds the role built by CreateRole until the create reply arrives; CreateRolebySrv fills it
    /// with server values on success, registers it, then sets it back to null.
    /// </summary>
    MainRoleSerialize.MainRole tempRole;

    public delegate void RoleChangeAvatarSuit(ushort index);
    public RoleChangeAvatarSuit onChangeAvatarSuit;

    public GameObject backButton;
    public GameObject nextStepButton;

	TweenScale uiTween;
    public UICreateRolePanel m_CreateRolePanel;

    public UIAdvancedSlider[] propertySliders;
    public Transform professionIcon;

	// ===================================================
	// init
	// ===================================================

	/// <summary>
	/// 将职业列表转化为角色列表
	/// </summary>
	protected override void InitRoleGroup()
	{
		roleMaxForFree = 1;
		LimitDescript = Localization.instance.Get("NotOpen");
		enablePay = true;
		// A fresh list on each call, so running init again replaces the previous preview roles
		// instead of adding to them.
		m_AllRoles = new ListView<MainRoleSerialize.MainRole>();
		string roleName = string.Empty;
		m_Professions = Singleton<CharacterDataManager>.GetInstance().GetProfessionList();
		// Null records and professions outside 1..5 are skipped, so m_AllRoles can be shorter than
		// m_Professions.
		for (int i = 0; i < m_Professions.Count; i++)
		{
			if (m_Professions[i] == null)
			{
				continue;
			}
			RoleProfession professionData = m_Professions[i];
			MainRoleSerialize.MainRole data = new MainRoleSerialize.MainRole();
			data.RoleLevel = sagittaryLevelLimit;

            switch (professionData.bProfession)
            {
                case 1:
                    roleName = Localization.instance.Get("Warrior");
                    break;
                case 2:
                    roleName = Localization.instance.Get("Archer");
                    break;
                case 3:
                    roleName = Localization.instance.Get("Priest");
                    break;
                case 4:
                    roleName = Localization.instance.Get("Master");
                    break;
                case 5:
                    roleName = Localization.instance.Get("Assassin");
                    break;
                default:
                    continue;
            }

			data.RoleName = roleName;
			data.PrefabName = professionData.wPrefab;
			// Character, weapons and appearance all come from the first phase entry, astPhases[0].
			data.CharacterID = professionData.astPhases[0].wCharacterID;
            data.avtInfo = new AvatarInfo();
            data.avtInfo.RoleID = professionData.bID;
            data.avtInfo.Sex = professionData.bSex;
            data.avtInfo.BodyID = professionData.bBodyID;
            // The part configuration starts from Avatar's generated default, not from the
            // profession record.
            data.avtInfo.Config = Avatar.GenerateInitConfig();
            data.avtInfo.LeftWeaponID = professionData.astPhases[0].wLeftWeapon;
            data.avtInfo.RightWeaponID = professionData.astPhases[0].wRightWeapon;
			data.createSceneCameraParam = StringHelper.BytesToString(professionData.szCreateSceneCameraParam);
			data.createModleName = StringHelper.BytesToString(professionData.szCreateModelName);

			m_AllRoles.Add(data);
		}
	}

	protected override void OnInitialize()
	{
        // Only when a tween is present does finishing it call EndScaleForward.
        if(uiTween)
		    uiTween.onFinished.Add(new EventDelegate(new EventDelegate.Callback(EndScaleForward)));
		UIEventListener.Get(backButton).onClick = BackChooseRoleControl;
		UIEventListener.Get(nextStepButton).onClick = SwitchCustomControl;

		for (int i = 0; i < propertySliders.Length; i++)
		{
			propertySliders[i].Initialize(0, 100);
		}

        onChangeCurrentRole += RefreshStars;
        onRefresh += RefreshStars;
	}

	/// <summary>
	/// With a tween, the name is set only after the tween has played forward and back; without one
	/// it is set at once. A null sender does nothing.
	/// </summary>
	private void ClickRandomNameBtn(GameObject go)
	{
		if (go != null)
		{
            if (uiTween)
            {
			    uiTween.enabled = true;
			    uiTween.PlayForward();
            }
            else
            {
                SetRandomName();
            }
		}
	}

	/// <summary>
	/// Runs on each tween finish. A forward finish starts the reverse, and a reverse finish
	/// disables the tween and sets the name, so one click yields one grow-and-shrink cycle.
	/// </summary>
	private void EndScaleForward()
	{
		if (uiTween.direction == AnimationOrTween.Direction.Forward)
		{
			ssLogger.Log("Play Fowward Done");
			uiTween.PlayReverse();
		}
		else if (uiTween.direction == AnimationOrTween.Direction.Reverse)
		{
			ssLogger.Log("Play Revers Done");
			uiTween.enabled = false;
            SetRandomName();
		}
	}

    public void SetRandomName()
    {
    }


	/// <summary>
	/// On each repeated open, the buttons are reset to the first role and the sliders are refreshed
	/// for the current role.
	/// </summary>
	protected override void OnIntializeRepeat()
	{
		m_CreateRolePanel.RefreshAllButtons(true);
		m_CreateRolePanel.AllButtonsMoveIn();
        RefreshStars(false);
    }

	private void SwitchCustomControl(GameObject go)
	{
        if (CurrentRole == null)
        {
            return;
        }

        // A throwaway Character is created only to read its ProfessionType for the checks below.
        Character character = MonoSingleton<CharacterManager>.GetInstance().CreateCharacter(CurrentRole.CharacterID, 1);
        if (character == null)
        {
            return;
        }

        if (!MonoSingleton<Boot>.GetInstance().IsProfessionOpen(character.ProfessionType))
        {
            MonoSingleton<UICommonManager>.instance.bubbleLoopTipsControl.ShowTips(Localization.instance.Get("NotOpen"));
            return;
        }

        // The mage gate applies unless TdirManager.IsIOSCheckVersion is set. Example: if the
        // highest existing role is level 9, 9 < 10, so the tip is shown with "10" and the view
        // stays.
        if (character.ProfessionType == CharacterProfessionType.TYPE_MAGE && MonoSingleton<LeaderCharacterManager>.GetInstance().GetRolesMaxLevel() < sagittaryLevelLimit
            && !TdirManager.IsIOSCheckVersion)
        {
            MonoSingleton<UICommonManager>.instance.bubbleLoopTipsControl.ShowTips(Localization.instance.Get("RangerOpenLevelLimit", sagittaryLevelLimit.ToString()));
            return;
        }

        var roles = MonoSingleton<LeaderCharacterManager>.GetInstance().GetAllRoles();
        // The first-choice tracking call fires only when the account has no roles yet.
        if( roles.Count == 0)
        {
            // 后台接口
            MonoSingleton<MetapsManager>.GetInstance().TrackFirstCharacterChoice();
        }

        // The view type is changed before the callback, so listeners already see the Custom view.
        MonoSingleton<ChooseRoleManager>.instance.ChangeViewType(ChooseRoleManager.ViewType.Custom);

        if (onSwitchCustomControl != null)
        {
            onSwitchCustomControl();
        }
	}

	private void BackChooseRoleControl(GameObject go)
	{
        MonoSingleton<ChooseRoleManager>.instance.ChangeViewType(ChooseRoleManager.ViewType.Choose);

		if (onBackChooseRole != null)
        {
            onBackChooseRole();
        }
	}

	private void InitializedEvent()
	{
		onBackChooseRole = null;
	}

    /// <summary>
    /// Returns silently when the character, its data or CurrentRole is null; in that case nothing
    /// is locked or sent. Avatar IDs are copied only when the character has avtInfo.
    /// </summary>
    public void CreateRole(string name, Avatar.AvatarPartInfo[] partInfo, Character character)
    {
        if (character == null || CurrentRole == null || character.data == null)
        {
            return;
        }

        MainRoleSerialize.MainRole role = new MainRoleSerialize.MainRole();

        role.RoleLevel = (uint)MonoSingleton<Boot>.GetInstance().defaultLeaderLevel;
        role.PrefabName = CurrentRole.PrefabName;
        role.RoleMoney = 99999;
        role.Diamond = 9999;
        role.RoleExp = 0;
        role.AdvancedPt = 100;
        role.CharacterID = CurrentRole.CharacterID;

        role.avtInfo = new AvatarInfo();
        role.avtInfo.Config = partInfo;
        if (character.avtInfo != null)
        {
            role.avtInfo.BodyID = character.avtInfo.BodyID;
            role.avtInfo.RoleID = character.avtInfo.RoleID;
            role.avtInfo.Sex = character.avtInfo.Sex;
            role.avtInfo.LeftWeaponID = character.avtInfo.LeftWeaponID;
            role.avtInfo.RightWeaponID = character.avtInfo.RightWeaponID;
        }

        role.RoleName = name;
        if (character.SkillList != null)
        {
            // The array matches SkillList in length; any slot whose skill or skill Data is null
            // stays null.
            role.selectedSkillIdList = new SkillConfig[character.SkillList.Count];
            for (int i = 0; i < role.selectedSkillIdList.Length; i ++)
            {
                if (character.SkillList[i] != null && character.SkillList[i].Data != null)
                {
                    role.selectedSkillIdList[i] = new SkillConfig();
                    role.selectedSkillIdList[i].id = character.SkillList[i].Data.dwSkillID;
                    role.selectedSkillIdList[i].level = character.SkillList[i].Level;
                }
            }
        }

		// The screen stays locked until CreateRolebySrv unlocks it.
		MonoSingleton<UICommonManager>.GetInstance().screenLockControl.LockScreen(UIScreenLockControl.LockType.TRANSPARENT);

        // Stored before sending so the reply handler can finish and register this role.
        tempRole = role;

        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CMD_CREATETROLE_REQ);
        CSCreatetRoleReq req = msg.stBody.stCSCreatetRoleReq;
        // The server job ID is the profession number from the character data, not CharacterID.
        req.dwResJobID = character.data.bProfession;
        req.szRoleName = StringHelper.StringToUTF8Bytes(name);
        // Each avatar slot index is also cast to AvatarPartType, and its part ID is translated by
        // AvatarDataManager and narrowed to ushort. When partInfo is null the request arrays are
        // left as built, and null parts are skipped.
        for (int i = 0; i < (int)CharAvatarPos.ECOUNT; i++)
        {
            if (partInfo != null)
            {
                if (partInfo[i] == null)
                {
                    continue;
                }
                req.ColorInfo[i] = partInfo[i].colorIdx;
                PkgCS.AvatarPartType type = (PkgCS.AvatarPartType)i;
                req.AvatarInfo[i] = (ushort)Singleton<AvatarDataManager>.GetInstance().TransPartID2ID((uint)partInfo[i].partID, type, character);
            }
        }
        MonoSingleton<SSNetwork>.instance.SendCSMsg(ref msg, CreateRolebySrv);
        if (tempRole != null)
        {
            ssLogger.Log(string.Format("JobID[{0}], RoleName[{1}]", tempRole.CharacterID, tempRole.RoleName));
        }
    }

	//-----------------------------------------------------------------
	// network
	//-----------------------------------------------------------------
	
	void CreateRolebySrv(CSMsgResult result, CSPKG msg)
	{
		// Unlocks first, whatever the outcome, undoing the lock set in CreateRole.
		MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen();
		// Only a successful send whose reply is the create-role response is treated as a reply;
		// anything else shows RoleCreateFail formatted with the result.
		if (result == CSMsgResult.Success && msg != null && msg.stHead.dwCmd == (uint)CSCMDID.CMD_CREATETROLE_RES)
		{
            CSCreatetRoleRes res = msg.stBody.stCSCreatetRoleRes;

            if (res == null)
            {
                ssLogger.LogError("res is null");
                return;
            }

			// iResult 0 means success. The server's role ID, level, experience and job ID
			// overwrite the locally built values.
			if (res.iResult == 0)
			{
                tempRole.Code = res.ullRoleID;
                tempRole.RoleLevel = res.wLevel;
                tempRole.RoleExp = res.dwExp;
                tempRole.CharacterID = res.dwResJobID;

				// Checked before AddLeader, so the tracking call fires only for an account's first
				// role.
				var roles = MonoSingleton<LeaderCharacterManager>.GetInstance().GetAllRoles();
				if (roles.Count == 0)
				{
					// 后台接口 
					MonoSingleton<MetapsManager>.GetInstance().TrackFirstCharacterCheck();
				}

                // 主角1 创建完毕加更新本地 MainRoleSerialize 到 leaderManager
				MonoSingleton<LeaderCharacterManager>.GetInstance().AddLeader(MonoSingleton<CharacterManager>.GetInstance().CreateLeader(tempRole));
                // Order matters: the role is added to the choose list, the scene switches, the
                // role is selected, and only then is tempRole cleared.
                MonoSingleton<ChooseRoleManager>.GetInstance().ChooseRoleControl.AddRole(tempRole);

                MonoSingleton<ChooseRoleManager>.GetInstance().chooseRoleScene.SwitchToChooseRoleControl();
                MonoSingleton<ChooseRoleManager>.GetInstance().ChooseRoleControl.SelectRole(tempRole);
                tempRole = null;
				ssLogger.Log("Create Role by SRV[Success]");

                // Logs in straight away with the new role ID; the screen is locked again and the
                // reply goes to the choose-role control's RoleLoginbySrv.
                CSPKG loginMsg = ssProtocolUtility.BuildCSPKG(CSCMDID.CMD_ROLE_LOGIN_REQ);
                CSPlayerRoleLoginReq req = loginMsg.stBody.stCSPlayerRoleLoginReq;
                req.ullHeroID = res.ullRoleID;
				MonoSingleton<UICommonManager>.GetInstance().screenLockControl.LockScreen(UIScreenLockControl.LockType.TRANSPARENT);
                MonoSingleton<SSNetwork>.instance.SendCSMsg(ref loginMsg, MonoSingleton<ChooseRoleManager>.instance.ChooseRoleControl.RoleLoginbySrv);
			}
			else
			{
                // On any failure the custom control's mCreatingRole flag is cleared. Codes 10701
                // to 10703 each show their own name-error tip, and 10701 also calls OnNameRepeat;
                // other codes are only logged.
                MonoSingleton<ChooseRoleManager>.instance.RoleCustomControl.mCreatingRole = false;
				ssLogger.Log("cmd is " + msg.stHead.dwCmd + ", result is " + res.iResult);
				if(res.iResult == 10701)
				{
					MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("UIChooseRoleControlNameError1"));
					MonoSingleton<ChooseRoleManager>.instance.RoleCustomControl.OnNameRepeat();                    
				}
                else if (res.iResult == 10702)
				{
					MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("UIChooseRoleControlNameError2"));
				}
                else if (res.iResult == 10703)
				{
					MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("UIChooseRoleControlNameError3"));
				}
			}
		}
		else
        {
            string errorcode = string.Format(Localization.instance.Get("RoleCreateFail"), result);
            ssLogger.LogError(errorcode);
			MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(errorcode);           
		}
	}

	private void EnterNewbieDungeon()
	{
        //立刻source 到新主角上后再 進副本
		MonoSingleton<LeaderCharacterManager>.GetInstance().SetCurrentLeader(MonoSingleton<LeaderCharacterManager>.GetInstance().GetLeaderCnt() - 1);
        MonoSingleton<DungeonMgr>.instance.EnterDungeon((ushort)Singleton<NewbieGuideDataManager>.GetInstance().GetRoleInitDataConf().dwDungeonID, DungeonEnterType.NewbieFighting);
	}

    void RefreshStars(bool bIsCreateRole)
    {
        // Exits when the current role is not in m_AllRoles or its position is past the profession
        // list.
        int currentIndex = m_AllRoles.IndexOf(CurrentRole);
        if (currentIndex == -1 || currentIndex >= m_Professions.Count)
        {
            return;
        }

        CharacterData data = Singleton<CharacterDataManager>.GetInstance().GetCharacterData(CurrentRole.CharacterID);
        if (data == null)
        {
            return;
        }

        // Guards the bProfession - 1 index below against profession numbers past the list end.
        if (data.bProfession > m_Professions.Count)
        {
            return;
        }
        RoleProfession proConfig = m_Professions[data.bProfession - 1];
        if (proConfig != null)
        {
            // Slider 0 shows attack, 1 magic, 2 HP and 3 speed; any further sliders are left
            // unchanged.
            for (int i = 0; i < propertySliders.Length; i ++)
            {
                switch (i)
                {
                    case 0:
                        propertySliders[i].Set(proConfig.bAttack, true);
                        break;
                    case 1:
                        propertySliders[i].Set(proConfig.bMagic, true);
                        break;
                    case 2:
                        propertySliders[i].Set(proConfig.bHP, true);
                        break;
                    case 3:
                        propertySliders[i].Set(proConfig.bSpeed, true);
                        break;
                }
            }
        }

        // Unity defers Destroy to the end of the frame, so childCount stays fixed during the loop
        // and every old icon is removed.
        if (professionIcon.childCount != 0)
        {
            for (int i = 0; i < professionIcon.childCount; i++)
            {
                Destroy(professionIcon.GetChild(i).gameObject);
            }
        }

        // The prefab path is built from the profession number; profession 2 loads
        // "Prefabs/Profession/Creat_ui_2". If nothing loads, the icon area stays empty.
        GameObject professionObject = ResourceLoader.Load("Prefabs/Profession/" + "Creat_ui_" + data.bProfession) as GameObject;
        if (null != professionObject)
        {
            GameObject professionObj = UITools.Instantiate(professionObject, professionIcon);
            NGUITools.SetLayer(professionObj, professionIcon.gameObject.layer);  // for shader opacity
        }

    }
}
