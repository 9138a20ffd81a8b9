using Assets.Scripts.Common;
using PkgCS;
using PkgData;
using UnityEngine;

/// <summary>
/// The player's guild as the server tells it: the overview of my guild (myfamilyBriefInfo), the
/// player's rights in it, and the rules for accepting applicants; sends the guild requests and
/// raises an event when a reply changes the data. It also goes between the guild and the hall
/// (UIHallManager and FamilyMapManager): leaving the guild map for the hall, entering the guild
/// from the hall, and leaving the guild.
/// </summary>
public class FamilyManager : Singleton<FamilyManager>
{
    /// <summary>One value per Enum_AutoJoin_Condition; 0 means the condition is off.</summary>
    public uint[] autoJoinCondition = new uint[4];

    /// <summary>The overview of my guild; null until the first brief info reply.</summary>
    public MyFamilyBriefInfo myfamilyBriefInfo;

    /// <summary>The player's rights in the guild: bit (1 &lt;&lt; FamilyRightType) per right held.</summary>
    private uint mRights;

    public event FamilyManagerVoidEvent MyFamilyBriefInfoResEvent;
    public event FamilyManagerVoidEvent RecieveAutoSettingJoin;
    /// <summary>The seats taken per rank (myfamilyBriefInfo.positionNums) changed.</summary>
    public event FamilyManagerVoidEvent FamilyMemberCountChanged;
    public event FamilyManagerVoidEvent FamilyHistoryMemberListChangeEvent;
    public event FamilyManagerVoidEvent FamilyApplyListChangeEvent;
    public event FamilyManagerVoidEvent FamilyMemberListChangeEvent;
    /// <summary>The member list was emptied (the player no longer has a guild).</summary>
    public event FamilyManagerVoidEvent familyResetMemberListEvent;
    /// <summary>Another member was selected (selectRoleID); carries the member's role id.</summary>
    public event FamilyManagerDataEvent<ulong> SelectMemeberEvent;
    /// <summary>The guild map scene and its screens are up (FamilyMapLoadingState, through NotifyEnterFamilyMapFinish).</summary>
    public event FamilyManagerVoidEvent EnterFamilyMapFinish;

    /// <summary>Tells EnterFamilyMapFinish's listeners that the guild map is ready.</summary>
    public void NotifyEnterFamilyMapFinish()
    {
        if (EnterFamilyMapFinish != null)
        {
            EnterFamilyMapFinish();
        }
    }

    private ListView<FamilyMemberInfo> mMemberList = new ListView<FamilyMemberInfo>();
    private ulong mSelectRoleID;

    /// <summary>The member selected in the member list; setting it raises SelectMemeberEvent.</summary>
    public ulong selectRoleID
    {
        get { return mSelectRoleID; }
        set
        {
            mSelectRoleID = value;
            if (SelectMemeberEvent != null)
            {
                SelectMemeberEvent(value);
            }
        }
    }

    private ListView<FamilyHistoryMemberInfo> mHistoryMemberList = new ListView<FamilyHistoryMemberInfo>();
    private ListView<FamilyApplyerInfo> mApplyerList = new ListView<FamilyApplyerInfo>();

    /// <summary>Whether the player holds the right in the guild.</summary>
    public bool CheckFamilyRight(FamilyRightType right)
    {
        return (mRights & (1u << (int)right)) != 0;
    }

    /// <summary>
    /// Binds onClick to the button when the player holds the right. Without it the button is not
    /// bound: it stays shown but grayed when shouldBeGray, and is hidden otherwise.
    /// </summary>
    public void SetRightBtn(FamilyRightType right, UIEventListener btn, UIEventListener.VoidDelegate onClick, bool shouldBeGray = true)
    {
        if (btn == null)
        {
            return;
        }
        if (CheckFamilyRight(right))
        {
            btn.gameObject.SetActive(true);
            btn.onClick = onClick;
            SetButtonGray(btn, false);
        }
        else
        {
            btn.onClick = null;
            if (shouldBeGray)
            {
                btn.gameObject.SetActive(true);
                SetButtonGray(btn, true);
            }
            else
            {
                btn.gameObject.SetActive(false);
            }
        }
    }

    private void SetButtonGray(UIEventListener btn, bool gray)
    {
        UIWidget[] widgets = btn.GetComponentsInChildren<UIWidget>(true);
        for (int i = 0; i < widgets.Length; i++)
        {
            widgets[i].color = gray ? Color.gray : Color.white;
        }
    }

    /// <summary>The seats of a rank (a FAMILY_MEMBER_POSITION value) in my guild; null if not known.</summary>
    public OfficerPositionNum GetPositionNum(int position)
    {
        if (myfamilyBriefInfo == null || myfamilyBriefInfo.positionNums == null)
        {
            return null;
        }
        for (int i = 0; i < myfamilyBriefInfo.positionNums.Length; i++)
        {
            OfficerPositionNum positionNum = myfamilyBriefInfo.positionNums[i];
            if (positionNum != null && positionNum.position == position)
            {
                return positionNum;
            }
        }
        return null;
    }

    /// <summary>Asks for the overview of my guild; the reply raises MyFamilyBriefInfoResEvent.</summary>
    public void RequestMyFamilyBriefInfo()
    {
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CS_CMD_FAMILY_BRIEF_INFO_REQ);
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, OnMyFamilyBriefInfoRes);
    }

    private void OnMyFamilyBriefInfoRes(CSMsgResult result, CSPKG msg)
    {
        if (!IsAnswer(result, msg, CSCMDID.CS_CMD_FAMILY_BRIEF_INFO_RES))
        {
            return;
        }
        CSFamilyBriefInfoRes res = msg.stBody.stCSFamilyBriefInfoRes;
        if (res == null || !CheckResult(res.iResult))
        {
            return;
        }
        MyFamilyBriefInfo info = new MyFamilyBriefInfo();
        info.familyId = res.ullFamilyGUID;
        info.familyName = StringHelper.BytesToString(res.szFamilyName);
        info.ownerRoleName = StringHelper.BytesToString(res.szOwnerRoleName);
        info.familyLevel = res.dwLevel;
        info.familyMoney = res.iMoney;
        info.familyMaintainMoney = res.dwMaintainMoney;
        info.familyCurMemberNum = res.dwCurMemberNum;
        info.familyMaxMemberNum = res.dwMaxMemberNum;
        info.familyTotalFightPoint = res.dwTotalFightPoint;
        info.manifesto = StringHelper.BytesToString(res.szManifesto);
        info.familyMinPopularity = res.dwMinPopularity;
        info.familyPopularityNum = res.dwPopularity;
        info.familyContructPower = res.dwConstructPower;
        info.isOpenBackPat = res.bIsOpenBackPat;
        if (res.astPositionNum != null)
        {
            info.positionNums = res.astPositionNum;
        }
        if (res.astNotice != null)
        {
            for (int i = 0; i < res.astNotice.Length; i++)
            {
                if (res.astNotice[i] != null)
                {
                    info.noticeList.Add(ToNoticeInfo(res.astNotice[i]));
                }
            }
        }
        myfamilyBriefInfo = info;
        mRights = res.dwRights;
        RaiseBriefInfoChanged();
        if (FamilyMemberCountChanged != null)
        {
            FamilyMemberCountChanged();
        }
    }

    /// <summary>Sets the guild manifesto; on success the overview shows it.</summary>
    public void RequestSetFamilyXuanyan(string manifesto)
    {
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CS_CMD_FAMILY_SET_MANIFESTO_REQ);
        msg.stBody.stCSFamilySetManifestoReq.szManifesto = StringHelper.StringToUTF8Bytes(manifesto);
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, delegate (CSMsgResult result, CSPKG res)
        {
            if (!IsAnswer(result, res, CSCMDID.CS_CMD_FAMILY_SET_MANIFESTO_RES) || res.stBody.stCSFamilySetManifestoRes == null)
            {
                return;
            }
            if (CheckResult(res.stBody.stCSFamilySetManifestoRes.iResult) && myfamilyBriefInfo != null)
            {
                myfamilyBriefInfo.manifesto = manifesto;
                RaiseBriefInfoChanged();
            }
        });
    }

    /// <summary>Posts a guild notice; on success the notice list shows it.</summary>
    public void RequestSetFamilyNotice(string notice)
    {
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CS_CMD_FAMILY_ADD_NOTICE_REQ);
        msg.stBody.stCSFamilyAddNoticeReq.szContent = StringHelper.StringToUTF8Bytes(notice);
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, delegate (CSMsgResult result, CSPKG res)
        {
            if (!IsAnswer(result, res, CSCMDID.CS_CMD_FAMILY_ADD_NOTICE_RES) || res.stBody.stCSFamilyAddNoticeRes == null)
            {
                return;
            }
            CSFamilyAddNoticeRes body = res.stBody.stCSFamilyAddNoticeRes;
            if (CheckResult(body.iResult) && myfamilyBriefInfo != null && body.stNotice != null)
            {
                myfamilyBriefInfo.noticeList.Add(ToNoticeInfo(body.stNotice));
                RaiseBriefInfoChanged();
            }
        });
    }

    /// <summary>Deletes a guild notice; on success it leaves the notice list.</summary>
    public void RequestDelNotice(FamilyNoticeInfo info)
    {
        if (info == null)
        {
            return;
        }
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CS_CMD_FAMILY_DEL_NOTICE_REQ);
        CSFamilyNotice notice = new CSFamilyNotice();
        notice.szContent = StringHelper.StringToUTF8Bytes(info.content);
        notice.dwTime = info.time;
        msg.stBody.stCSFamilyDelNoticeReq.stNotice = notice;
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, delegate (CSMsgResult result, CSPKG res)
        {
            if (!IsAnswer(result, res, CSCMDID.CS_CMD_FAMILY_DEL_NOTICE_RES) || res.stBody.stCSFamilyDelNoticeRes == null)
            {
                return;
            }
            if (CheckResult(res.stBody.stCSFamilyDelNoticeRes.iResult) && myfamilyBriefInfo != null)
            {
                myfamilyBriefInfo.noticeList.Remove(info);
                RaiseBriefInfoChanged();
            }
        });
    }

    /// <summary>Asks for the rules for accepting applicants; the reply raises RecieveAutoSettingJoin.</summary>
    public void RequestCheckAutoJoinInfo()
    {
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CS_CMD_FAMILY_GET_AUTO_JOIN_REQ);
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, delegate (CSMsgResult result, CSPKG res)
        {
            if (!IsAnswer(result, res, CSCMDID.CS_CMD_FAMILY_GET_AUTO_JOIN_RES) || res.stBody.stCSFamilyGetAutoJoinRes == null)
            {
                return;
            }
            CSFamilyAutoJoinInfo body = res.stBody.stCSFamilyGetAutoJoinRes;
            if (!CheckResult(body.iResult))
            {
                return;
            }
            for (int i = 0; i < autoJoinCondition.Length; i++)
            {
                autoJoinCondition[i] = body.adwCondition != null && i < body.adwCondition.Length ? body.adwCondition[i] : 0u;
            }
            if (RecieveAutoSettingJoin != null)
            {
                RecieveAutoSettingJoin();
            }
        });
    }

    /// <summary>Sends the rules for accepting applicants as autoJoinCondition holds them.</summary>
    public void RequestSettingAutoJoinInfo()
    {
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CS_CMD_FAMILY_SET_AUTO_JOIN_REQ);
        msg.stBody.stCSFamilySetAutoJoinReq.adwCondition = (uint[])autoJoinCondition.Clone();
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, delegate (CSMsgResult result, CSPKG res)
        {
            if (IsAnswer(result, res, CSCMDID.CS_CMD_FAMILY_SET_AUTO_JOIN_RES) && res.stBody.stCSFamilySetAutoJoinRes != null)
            {
                CheckResult(res.stBody.stCSFamilySetAutoJoinRes.iResult);
            }
        });
    }

    /// <summary>The title of a guild rank (a PkgCS.FAMILY_MEMBER_POSITION value); empty for an unknown one.</summary>
    public static string GetPositionString(int position)
    {
        switch ((FAMILY_MEMBER_POSITION)position)
        {
            case FAMILY_MEMBER_POSITION.FAMILY_P_NOT_DEAL:
                return Localization.instance.Get("FAMILY_POSITIONE_NOT_DEAL");
            case FAMILY_MEMBER_POSITION.FAMILY_P_PRESIDENT:
                return Localization.instance.Get("FAMILY_PRESIDENT");
            case FAMILY_MEMBER_POSITION.FAMILY_P_VICE_PRESIDENT:
                return Localization.instance.Get("FAMILY_VICE_PRESIDENT");
            case FAMILY_MEMBER_POSITION.FAMILY_P_SENIOR_STATESMEN:
                return Localization.instance.Get("FAMILY_SENIOR_STATESMAN");
            case FAMILY_MEMBER_POSITION.FAMILY_P_OFFICER:
                return Localization.instance.Get("FAMILY_OFFICER");
            case FAMILY_MEMBER_POSITION.FAMILY_P_MEMBER:
                return Localization.instance.Get("FAMILY_NORMAL_MEMBER");
        }
        return string.Empty;
    }

    /// <summary>The name of a profession, from the Localization key PROFESSION_&lt;value&gt;.</summary>
    public string GetProfessionText(uint profession)
    {
        return Localization.instance.Get("PROFESSION_" + profession);
    }

    /// <summary>The members of my guild, as the last reply gave them.</summary>
    public ListView<FamilyMemberInfo> GetFamilyMemberList()
    {
        return mMemberList;
    }

    /// <summary>The member with the role id, or null.</summary>
    public FamilyMemberInfo GetFamilyMemberInfo(ulong roleId)
    {
        for (int i = 0; i < mMemberList.Count; i++)
        {
            if (mMemberList[i].roleId == roleId)
            {
                return mMemberList[i];
            }
        }
        return null;
    }

    /// <summary>Asks for the members; the reply raises FamilyMemberListChangeEvent.</summary>
    public void RequestMemberList()
    {
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CS_CMD_FAMILY_MEMBER_LIST_REQ);
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, delegate (CSMsgResult result, CSPKG res)
        {
            if (!IsAnswer(result, res, CSCMDID.CS_CMD_FAMILY_MEMBER_LIST_RES) || res.stBody.stCSFamilyMemberListRes == null)
            {
                return;
            }
            CSFamilyMemberListRes body = res.stBody.stCSFamilyMemberListRes;
            if (!CheckResult(body.iResult))
            {
                return;
            }
            mMemberList.Clear();
            for (int i = 0; body.astMember != null && i < body.astMember.Length; i++)
            {
                CSFamilyMember m = body.astMember[i];
                if (m == null)
                {
                    continue;
                }
                FamilyMemberInfo info = new FamilyMemberInfo();
                info.roleId = m.ullRoleID;
                info.roleName = StringHelper.BytesToString(m.szRoleName);
                info.level = m.dwLevel;
                info.position = m.bPosition;
                info.contribute = m.dwContribute;
                info.historyTotalContribute = m.dwHistoryContribute;
                info.historyTotalMoney = m.dwHistoryMoney;
                info.historyTotalContructPower = m.dwHistoryConstructPower;
                info.isShutup = m.bShutup;
                info.isOnline = m.bOnline;
                info.lastLoginTime = m.dwLastLoginTime;
                info.joinTime = m.dwJoinTime;
                info.openId = StringHelper.BytesToString(m.szOpenID);
                info.fightPoint = m.dwFightPoint;
                info.faceFrameId = m.dwFaceFrameID;
                info.iconUrl = StringHelper.BytesToString(m.szIconUrl);
                info.profession = m.iProfession;
                mMemberList.Add(info);
            }
            if (FamilyMemberListChangeEvent != null)
            {
                FamilyMemberListChangeEvent();
            }
        });
    }

    /// <summary>
    /// Mutes, unmutes, hands the leadership over to, or removes a member of the guild familyId.
    /// On success the member list shows the change (after a hand-over the overview and the list
    /// are asked for again, as ranks and rights changed); a refusal shows its tip.
    /// </summary>
    public void RequestManageMemeber(MANAGE_FAMILY_MEMBER_OPER oper, ulong roleId, ulong familyId)
    {
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CS_CMD_FAMILY_MANAGE_MEMBER_REQ);
        msg.stBody.stCSFamilyManageMemberReq.bOper = (byte)oper;
        msg.stBody.stCSFamilyManageMemberReq.ullRoleID = roleId;
        msg.stBody.stCSFamilyManageMemberReq.ullFamilyGUID = familyId;
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, delegate (CSMsgResult result, CSPKG res)
        {
            if (!IsAnswer(result, res, CSCMDID.CS_CMD_FAMILY_MANAGE_MEMBER_RES) || res.stBody.stCSFamilyManageMemberRes == null)
            {
                return;
            }
            CSFamilyManageMemberRes body = res.stBody.stCSFamilyManageMemberRes;
            if (body.bErrorCode != (byte)MANAGE_FAMILY_MEMBER_ERRORCODE.MFM_SUCCESS)
            {
                FamilyMessage.ShowMemberManageResult(body.bEnterCode, body.bErrorCode);
                return;
            }
            if (!CheckResult(body.iResult))
            {
                return;
            }
            FamilyMemberInfo member = GetFamilyMemberInfo(roleId);
            switch (oper)
            {
                case MANAGE_FAMILY_MEMBER_OPER.MFM_SHUTUP:
                    if (member != null)
                    {
                        member.isShutup = 1;
                    }
                    break;
                case MANAGE_FAMILY_MEMBER_OPER.MFM_UNSHUTUP:
                    if (member != null)
                    {
                        member.isShutup = 0;
                    }
                    break;
                case MANAGE_FAMILY_MEMBER_OPER.MFM_REMOVE:
                    if (member != null)
                    {
                        mMemberList.Remove(member);
                    }
                    break;
                case MANAGE_FAMILY_MEMBER_OPER.MFM_BOSS_TRANSFORM:
                    belongInfo.ownerRoleID = roleId;
                    RequestMyFamilyBriefInfo();
                    RequestMemberList();
                    if (ChangeFamilyOwnerSuccess != null)
                    {
                        ChangeFamilyOwnerSuccess();
                    }
                    return;
            }
            if (FamilyMemberListChangeEvent != null)
            {
                FamilyMemberListChangeEvent();
            }
        });
    }

    /// <summary>
    /// Gives a member a rank (a FAMILY_MEMBER_POSITION value); on success the member list shows it
    /// and the overview (seats per rank) is asked for again; a refusal shows its tip.
    /// </summary>
    public void RequestSetMemberPosition(ulong roleId, byte position)
    {
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CS_CMD_FAMILY_SET_POSITION_REQ);
        msg.stBody.stCSFamilySetPositionReq.ullRoleID = roleId;
        msg.stBody.stCSFamilySetPositionReq.bPosition = position;
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, delegate (CSMsgResult result, CSPKG res)
        {
            if (!IsAnswer(result, res, CSCMDID.CS_CMD_FAMILY_SET_POSITION_RES) || res.stBody.stCSFamilySetPositionRes == null)
            {
                return;
            }
            CSFamilySetPositionRes body = res.stBody.stCSFamilySetPositionRes;
            if (body.bErrorCode != (byte)MANAGE_FAMILY_POSITION_ERRORCODE.MFP_SUCCESS)
            {
                FamilyMessage.ShowSetPositionResult(body.bErrorCode);
                return;
            }
            if (!CheckResult(body.iResult))
            {
                return;
            }
            FamilyMemberInfo member = GetFamilyMemberInfo(roleId);
            if (member != null)
            {
                member.position = position;
            }
            RequestMyFamilyBriefInfo();
            if (FamilyMemberListChangeEvent != null)
            {
                FamilyMemberListChangeEvent();
            }
        });
    }

    /// <summary>The former members of my guild, as the last reply gave them.</summary>
    public ListView<FamilyHistoryMemberInfo> GetFamilyHistoryMemberList()
    {
        return mHistoryMemberList;
    }

    /// <summary>Asks for the former members; the reply raises FamilyHistoryMemberListChangeEvent.</summary>
    public void RequestHistoryMemberList()
    {
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CS_CMD_FAMILY_HISTORY_MEMBER_LIST_REQ);
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, delegate (CSMsgResult result, CSPKG res)
        {
            if (!IsAnswer(result, res, CSCMDID.CS_CMD_FAMILY_HISTORY_MEMBER_LIST_RES) || res.stBody.stCSFamilyHistoryMemberListRes == null)
            {
                return;
            }
            CSFamilyHistoryMemberListRes body = res.stBody.stCSFamilyHistoryMemberListRes;
            if (!CheckResult(body.iResult))
            {
                return;
            }
            mHistoryMemberList.Clear();
            for (int i = 0; body.astMember != null && i < body.astMember.Length; i++)
            {
                CSFamilyHistoryMember m = body.astMember[i];
                if (m == null)
                {
                    continue;
                }
                FamilyHistoryMemberInfo info = new FamilyHistoryMemberInfo();
                info.roleId = m.ullRoleID;
                info.roleName = StringHelper.BytesToString(m.szRoleName);
                info.level = m.dwLevel;
                info.fightPoint = m.dwFightPoint;
                info.contribute = m.dwContribute;
                info.leaveTime = m.dwLeaveTime;
                info.leaveStatus = m.bLeaveStatus;
                info.isComplaint = m.bAppealStatus;
                mHistoryMemberList.Add(info);
            }
            if (FamilyHistoryMemberListChangeEvent != null)
            {
                FamilyHistoryMemberListChangeEvent();
            }
        });
    }

    /// <summary>The players asking to join my guild, as the last reply gave them.</summary>
    public ListView<FamilyApplyerInfo> GetFamilyApplyerList()
    {
        return mApplyerList;
    }

    /// <summary>Asks for the applicants; the reply raises FamilyApplyListChangeEvent.</summary>
    public void RequestApplyerList()
    {
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CS_CMD_FAMILY_APPLYER_LIST_REQ);
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, delegate (CSMsgResult result, CSPKG res)
        {
            if (!IsAnswer(result, res, CSCMDID.CS_CMD_FAMILY_APPLYER_LIST_RES) || res.stBody.stCSFamilyApplyerListRes == null)
            {
                return;
            }
            CSFamilyApplyerListRes body = res.stBody.stCSFamilyApplyerListRes;
            if (!CheckResult(body.iResult))
            {
                return;
            }
            mApplyerList.Clear();
            for (int i = 0; body.astApplyer != null && i < body.astApplyer.Length; i++)
            {
                CSFamilyApplyer a = body.astApplyer[i];
                if (a == null)
                {
                    continue;
                }
                FamilyApplyerInfo info = new FamilyApplyerInfo();
                info.roleId = a.ullRoleID;
                info.roleName = StringHelper.BytesToString(a.szRoleName);
                info.level = a.dwLevel;
                info.profession = a.dwProfession;
                info.recommerRoleName = StringHelper.BytesToString(a.szRecommerRoleName);
                info.applyPosition = a.bApplyPosition;
                mApplyerList.Add(info);
            }
            RaiseApplyListChanged();
        });
    }

    /// <summary>
    /// Lets the applicant in (approve) or turns them away; on success they leave the applicant list.
    /// </summary>
    public void RequestApproveOrRejectJoin(FamilyApplyerInfo applyer, bool approve)
    {
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CS_CMD_FAMILY_APPROVE_JOIN_REQ);
        msg.stBody.stCSFamilyApproveJoinReq.ullRoleID = applyer.roleId;
        msg.stBody.stCSFamilyApproveJoinReq.bApprove = (byte)(approve ? 1 : 0);
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, delegate (CSMsgResult result, CSPKG res)
        {
            if (!IsAnswer(result, res, CSCMDID.CS_CMD_FAMILY_APPROVE_JOIN_RES) || res.stBody.stCSFamilyApproveJoinRes == null)
            {
                return;
            }
            if (CheckResult(res.stBody.stCSFamilyApproveJoinRes.iResult))
            {
                mApplyerList.Remove(applyer);
                RaiseApplyListChanged();
            }
        });
    }

    private void RaiseApplyListChanged()
    {
        if (FamilyApplyListChangeEvent != null)
        {
            FamilyApplyListChangeEvent();
        }
    }

    /// <summary>The player's guild status; the guild it is about is belongInfo.</summary>
    public FAMILY_STATUS_TYPE status = FAMILY_STATUS_TYPE.FAMILY_STATUS_REVOCABLE;

    /// <summary>The guild the player belongs to, is founding, or was invited to or applied to.</summary>
    public FamilyBelongInfo belongInfo = new FamilyBelongInfo();

    /// <summary>An application to a founded guild went through; carries its updated row.</summary>
    public event FamilyManagerDataEvent<CreatedFamilyInfo> ApplyJoinFamilySucess;
    /// <summary>A sign-up for a guild being founded went through; carries the guild id.</summary>
    public event FamilyManagerDataEvent<ulong> ApplyJoinCreatingFamilySucess;
    public event FamilyManagerVoidEvent FamilyComplaintListChangeEvent;

    private ListView<CreatedFamilyInfo> mCreatedList = new ListView<CreatedFamilyInfo>();
    private ListView<FamilyComplaintInfo> mComplaintList = new ListView<FamilyComplaintInfo>();

    /// <summary>The founded guilds, as the guild list shows them.</summary>
    public ListView<CreatedFamilyInfo> GetFamilyCreatedList()
    {
        return mCreatedList;
    }

    /// <summary>
    /// Applies to join a founded guild; on success its row in the guild list takes the apply state
    /// and time the server gives, and ApplyJoinFamilySucess carries it.
    /// </summary>
    public void RequestJoin(ulong familyId)
    {
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CS_CMD_FAMILY_JOIN_REQ);
        msg.stBody.stCSFamilyJoinReq.ullFamilyGUID = familyId;
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, delegate (CSMsgResult result, CSPKG res)
        {
            if (!IsAnswer(result, res, CSCMDID.CS_CMD_FAMILY_JOIN_RES) || res.stBody.stCSFamilyJoinRes == null)
            {
                return;
            }
            CSFamilyJoinRes body = res.stBody.stCSFamilyJoinRes;
            if (!CheckResult(body.iResult))
            {
                return;
            }
            for (int i = 0; i < mCreatedList.Count; i++)
            {
                CreatedFamilyInfo info = mCreatedList[i];
                if (info.familyId == familyId)
                {
                    info.applyState = body.bApplyState;
                    info.outTimeSec = body.ullOutTimeSec;
                    if (ApplyJoinFamilySucess != null)
                    {
                        ApplyJoinFamilySucess(info);
                    }
                }
            }
        });
    }

    /// <summary>
    /// Signs up for a guild being founded; on success the row shows it as applied and
    /// ApplyJoinCreatingFamilySucess carries the guild id.
    /// </summary>
    public void RequestApplySignNormalCreatingFamily(CreatingFamilyInfo info)
    {
        if (info == null)
        {
            return;
        }
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CS_CMD_FAMILY_SIGN_CREATING_REQ);
        msg.stBody.stCSFamilySignCreatingReq.ullFamilyGUID = info.familyId;
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, delegate (CSMsgResult result, CSPKG res)
        {
            if (!IsAnswer(result, res, CSCMDID.CS_CMD_FAMILY_SIGN_CREATING_RES) || res.stBody.stCSFamilySignCreatingRes == null)
            {
                return;
            }
            if (CheckResult(res.stBody.stCSFamilySignCreatingRes.iResult))
            {
                info.aplyStatus = (int)FAMILY_CAN_APPLY_STATE.FAMILY_CAN_APPLY_STATE_APPLY;
                if (ApplyJoinCreatingFamilySucess != null)
                {
                    ApplyJoinCreatingFamilySucess(info.familyId);
                }
            }
        });
    }

    /// <summary>Disbands my guild; on success the player no longer belongs to a guild.</summary>
    public void RequestDismissFamily()
    {
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CS_CMD_FAMILY_DISMISS_REQ);
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, delegate (CSMsgResult result, CSPKG res)
        {
            if (!IsAnswer(result, res, CSCMDID.CS_CMD_FAMILY_DISMISS_RES) || res.stBody.stCSFamilyDismissRes == null)
            {
                return;
            }
            if (CheckResult(res.stBody.stCSFamilyDismissRes.iResult))
            {
                ClearBelonging();
            }
        });
    }

    /// <summary>The player belongs to no guild any more: its guild, rights and members are dropped.</summary>
    private void ClearBelonging()
    {
        status = FAMILY_STATUS_TYPE.FAMILY_STATUS_REVOCABLE;
        belongInfo = new FamilyBelongInfo();
        myfamilyBriefInfo = null;
        mRights = 0;
        mMemberList.Clear();
        if (familyResetMemberListEvent != null)
        {
            familyResetMemberListEvent();
        }
    }

    /// <summary>Volunteers to become the guild leader; a failure shows its tip.</summary>
    public void RequestZijianOwner()
    {
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CS_CMD_FAMILY_ZIJIAN_OWNER_REQ);
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, delegate (CSMsgResult result, CSPKG res)
        {
            if (IsAnswer(result, res, CSCMDID.CS_CMD_FAMILY_ZIJIAN_OWNER_RES) && res.stBody.stCSFamilyZijianOwnerRes != null)
            {
                CheckResult(res.stBody.stCSFamilyZijianOwnerRes.iResult);
            }
        });
    }

    /// <summary>The reports against guilds, as the last reply gave them.</summary>
    public ListView<FamilyComplaintInfo> GetFamilyComplaintList()
    {
        return mComplaintList;
    }

    /// <summary>Asks for the reports; the reply raises FamilyComplaintListChangeEvent.</summary>
    public void RequestComplaintList()
    {
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CS_CMD_FAMILY_COMPLAINT_LIST_REQ);
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, delegate (CSMsgResult result, CSPKG res)
        {
            if (!IsAnswer(result, res, CSCMDID.CS_CMD_FAMILY_COMPLAINT_LIST_RES) || res.stBody.stCSFamilyComplaintListRes == null)
            {
                return;
            }
            CSFamilyComplaintListRes body = res.stBody.stCSFamilyComplaintListRes;
            if (!CheckResult(body.iResult))
            {
                return;
            }
            mComplaintList.Clear();
            for (int i = 0; body.astComplaint != null && i < body.astComplaint.Length; i++)
            {
                CSFamilyComplaint c = body.astComplaint[i];
                if (c == null)
                {
                    continue;
                }
                FamilyComplaintInfo info = new FamilyComplaintInfo();
                info.familyId = c.ullFamilyGUID;
                info.familyName = StringHelper.BytesToString(c.szFamilyName);
                info.ownerName = StringHelper.BytesToString(c.szOwnerName);
                info.roleId = c.ullRoleID;
                info.complainterName = StringHelper.BytesToString(c.szComplainterName);
                info.contribute = c.dwContribute;
                info.time = c.dwTime;
                mComplaintList.Add(info);
            }
            if (FamilyComplaintListChangeEvent != null)
            {
                FamilyComplaintListChangeEvent();
            }
        });
    }

    /// <summary>Asks for one report (guild, reporter, time); its text is shown in a message box.</summary>
    public void RequestComplaintDetail(ulong familyId, ulong roleId, uint time)
    {
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CS_CMD_FAMILY_COMPLAINT_DETAIL_REQ);
        msg.stBody.stCSFamilyComplaintDetailReq.ullFamilyGUID = familyId;
        msg.stBody.stCSFamilyComplaintDetailReq.ullRoleID = roleId;
        msg.stBody.stCSFamilyComplaintDetailReq.dwTime = time;
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, delegate (CSMsgResult result, CSPKG res)
        {
            if (!IsAnswer(result, res, CSCMDID.CS_CMD_FAMILY_COMPLAINT_DETAIL_RES) || res.stBody.stCSFamilyComplaintDetailRes == null)
            {
                return;
            }
            CSFamilyComplaintDetailRes body = res.stBody.stCSFamilyComplaintDetailRes;
            if (CheckResult(body.iResult))
            {
                MonoSingleton<UICommonManager>.GetInstance().messageBoxControl.ShowMessage(StringHelper.BytesToString(body.szContent));
            }
        });
    }

    private static FamilyNoticeInfo ToNoticeInfo(CSFamilyNotice notice)
    {
        FamilyNoticeInfo info = new FamilyNoticeInfo();
        info.content = StringHelper.BytesToString(notice.szContent);
        info.time = notice.dwTime;
        return info;
    }

    private void RaiseBriefInfoChanged()
    {
        if (MyFamilyBriefInfoResEvent != null)
        {
            MyFamilyBriefInfoResEvent();
        }
    }

    /// <summary>Whether the server answered with the expected reply command.</summary>
    private static bool IsAnswer(CSMsgResult result, CSPKG msg, CSCMDID cmd)
    {
        return result == CSMsgResult.Success && msg != null && msg.stHead.dwCmd == (uint)cmd;
    }

    /// <summary>True for 0; otherwise shows the failure tip with the code and returns false.</summary>
    private static bool CheckResult(int result)
    {
        if (result == 0)
        {
            return true;
        }
        MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("FAMILY_OPER_FAILED", result));
        return false;
    }

    /// <summary>At role login: asks for the player's guild status and the overview of the player's guild.</summary>
    public void RequestBelongInfoOnInit()
    {
        RequestBelongInfo();
        RequestMyFamilyBriefInfo();
    }

    /// <summary>belongInfo and status were filled from a belong info reply.</summary>
    public event FamilyManagerVoidEvent FamilyBelongInfoResEvent;
    /// <summary>The founding of the player's guild was cancelled; carries the new status (a FAMILY_STATUS_TYPE).</summary>
    public event FamilyManagerDataEvent<byte> CancelCreatFamilyResEvent;

    /// <summary>Asks for the player's guild status; the reply fills belongInfo, status and the player's contribution points (FamilyShopManager) and raises FamilyBelongInfoResEvent.</summary>
    public void RequestBelongInfo()
    {
        RequestBelongInfo(null);
    }

    // As RequestBelongInfo; onDone runs after FamilyBelongInfoResEvent when the reply came.
    private void RequestBelongInfo(System.Action onDone)
    {
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CS_CMD_FAMILY_BELONG_INFO_REQ);
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, delegate (CSMsgResult result, CSPKG res)
        {
            if (!IsAnswer(result, res, CSCMDID.CS_CMD_FAMILY_BELONG_INFO_RES) || res.stBody.stCSFamilyBelongInfoRes == null)
            {
                return;
            }
            CSFamilyBelongInfoRes body = res.stBody.stCSFamilyBelongInfoRes;
            if (!CheckResult(body.iResult))
            {
                return;
            }
            FamilyBelongInfo info = new FamilyBelongInfo();
            info.familyId = body.ullFamilyGUID;
            info.familyName = StringHelper.BytesToString(body.szFamilyName);
            info.ownerRoleID = body.ullOwnerRoleID;
            info.ownerRoleName = StringHelper.BytesToString(body.szOwnerRoleName);
            info.memberState = body.bMemberState;
            info.limitTime = body.ullLimitTime;
            info.signCount = body.dwSignCount;
            info.needSignCount = body.dwNeedSignCount;
            info.myContruibution = body.dwContribution;
            belongInfo = info;
            status = (FAMILY_STATUS_TYPE)body.bStatus;
            Singleton<FamilyShopManager>.GetInstance().SetHelpGongNum(body.dwContribution);
            if (FamilyBelongInfoResEvent != null)
            {
                FamilyBelongInfoResEvent();
            }
            if (onDone != null)
            {
                onDone();
            }
        });
    }

    /// <summary>
    /// The founder gives up the guild being founded; on success the player belongs to no guild and
    /// CancelCreatFamilyResEvent carries the new status.
    /// </summary>
    public void RequestCancelCreating(ulong familyId)
    {
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CS_CMD_FAMILY_CANCEL_CREATING_REQ);
        msg.stBody.stCSFamilyCancelCreatingReq.ullFamilyGUID = familyId;
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, delegate (CSMsgResult result, CSPKG res)
        {
            if (!IsAnswer(result, res, CSCMDID.CS_CMD_FAMILY_CANCEL_CREATING_RES) || res.stBody.stCSFamilyCancelCreatingRes == null)
            {
                return;
            }
            CSFamilyCancelCreatingRes body = res.stBody.stCSFamilyCancelCreatingRes;
            if (!CheckResult(body.iResult))
            {
                return;
            }
            status = (FAMILY_STATUS_TYPE)body.bStatus;
            belongInfo = new FamilyBelongInfo();
            if (CancelCreatFamilyResEvent != null)
            {
                CancelCreatFamilyResEvent(body.bStatus);
            }
        });
    }

    /// <summary>At role login: asks for the guild reports.</summary>
    public void RequestComplaintInitInfo()
    {
        RequestComplaintList();
    }

    /// <summary>
    /// Whether the hand-in screen was opened from the guild task list (true) rather than from the
    /// task NPC's hand-in button; the hand-in screen's close goes back to the matching NPC view.
    /// </summary>
    public bool isSubmitTask;

    /// <summary>The items the guild takes in for its tasks came (RequestTaskItemInfoList).</summary>
    public event FamilyManagerVoidEvent refreshTaskPutOn;

    private ListView<CSFamilyTaskItemInfo> mCurFamilyMaintenList = new ListView<CSFamilyTaskItemInfo>();

    /// <summary>The items the guild takes in for its tasks today, as the last reply gave them.</summary>
    public ListView<CSFamilyTaskItemInfo> GetCurFamilyMaintenList()
    {
        return mCurFamilyMaintenList;
    }

    /// <summary>Asks for the items the guild takes in for its tasks today; refreshTaskPutOn tells when they came.</summary>
    public void RequestTaskItemInfoList()
    {
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CS_CMD_FAMILY_TASK_ITEM_INFO_REQ);
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, delegate (CSMsgResult result, CSPKG res)
        {
            if (!IsAnswer(result, res, CSCMDID.CS_CMD_FAMILY_TASK_ITEM_INFO_RES) || res.stBody.stCSFamilyTaskItemInfoRes == null)
            {
                return;
            }
            CSFamilyTaskItemInfoRes body = res.stBody.stCSFamilyTaskItemInfoRes;
            if (!CheckResult(body.iResult))
            {
                return;
            }
            mCurFamilyMaintenList.Clear();
            for (int i = 0; body.astItem != null && i < body.astItem.Length; i++)
            {
                if (body.astItem[i] != null)
                {
                    mCurFamilyMaintenList.Add(body.astItem[i]);
                }
            }
            if (refreshTaskPutOn != null)
            {
                refreshTaskPutOn();
            }
        });
    }

    public static FamilyManager Instance
    {
        get { return GetInstance(); }
    }

    /// <summary>The item and count of the hand-in sent last (RequestTaskObjExchange); its reply takes them out of the bag.</summary>
    public uint putOnItemID;
    public uint putOnItemNum;

    /// <summary>How many of each item the player has handed in today, as the hand-in replies gave it.</summary>
    private System.Collections.Generic.Dictionary<uint, uint> mCurPutOn = new System.Collections.Generic.Dictionary<uint, uint>();

    /// <summary>How many of the item the player has handed in today (0 before any hand-in reply).</summary>
    public uint GetCurPutOnByID(uint itemId)
    {
        uint putOnNum;
        return mCurPutOn.TryGetValue(itemId, out putOnNum) ? putOnNum : 0u;
    }

    /// <summary>
    /// Whether handing in the item gives the guild money (true) rather than build power (false):
    /// true when a row of the item in today's list gives guild money.
    /// </summary>
    public bool IsMoneyOrBuildPower(uint itemId)
    {
        for (int i = 0; i < mCurFamilyMaintenList.Count; i++)
        {
            if (mCurFamilyMaintenList[i].dwItemID == itemId && mCurFamilyMaintenList[i].dwFamilyMoney != 0)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>Contribution points handing in num more of the item gives (see ComputePutOnGet).</summary>
    public uint ComputePutOnGetHelpGong(uint itemId, uint num)
    {
        return ComputePutOnGet(itemId, num, 0);
    }

    /// <summary>Guild money handing in num more of the item gives.</summary>
    public uint ComputePutOnGetMaitainMoney(uint itemId, uint num)
    {
        return ComputePutOnGet(itemId, num, 1);
    }

    /// <summary>Build power handing in num more of the item gives.</summary>
    public uint ComputePutOnGetBuildPower(uint itemId, uint num)
    {
        return ComputePutOnGet(itemId, num, 2);
    }

    /// <summary>
    /// The rows of an item are tiers of the day's hand-in count (dwExchangLowLimit to
    /// dwExchangUpLimit pieces, a lower limit of 0 counting as 1), each giving its rates per piece.
    /// The pieces after today's count (GetCurPutOnByID + 1 to + num) are each paid at the rate of
    /// their tier; e.g. tiers 1-10 at 5 and 11-1000000 at 2, with 8 handed in, 4 more give
    /// 2*5 + 2*2 = 14. what: 0 points, 1 guild money, 2 build power.
    /// </summary>
    private uint ComputePutOnGet(uint itemId, uint num, int what)
    {
        if (num == 0)
        {
            return 0;
        }
        ulong first = (ulong)GetCurPutOnByID(itemId) + 1;
        ulong last = first + num - 1;
        ulong total = 0;
        for (int i = 0; i < mCurFamilyMaintenList.Count; i++)
        {
            CSFamilyTaskItemInfo row = mCurFamilyMaintenList[i];
            if (row.dwItemID != itemId)
            {
                continue;
            }
            ulong low = row.dwExchangLowLimit == 0 ? 1UL : row.dwExchangLowLimit;
            ulong up = row.dwExchangUpLimit;
            ulong from = first > low ? first : low;
            ulong to = last < up ? last : up;
            if (from > to)
            {
                continue;
            }
            uint rate = what == 0 ? row.dwHelpGong : (what == 1 ? row.dwFamilyMoney : row.dwBuildPower);
            total += (to - from + 1) * rate;
        }
        return total > uint.MaxValue ? uint.MaxValue : (uint)total;
    }

    /// <summary>
    /// Hands in num of the item for the guild's tasks (the caller sets putOnItemID/putOnItemNum
    /// first); the reply takes the pieces out of the bag, sets the points and today's count, shows
    /// what was gained, and asks for today's list again (refreshTaskPutOn).
    /// </summary>
    public void RequestTaskObjExchange(uint itemId, uint num)
    {
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CS_CMD_FAMILY_TASK_OBJ_EXCHANGE_REQ);
        CSFamilyTaskObjExchangeReq req = msg.stBody.stCSFamilyTaskObjExchangeReq;
        req.dwItemID = itemId;
        req.dwNum = num;
        uint gainHelpGong = ComputePutOnGetHelpGong(itemId, num);
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, delegate (CSMsgResult result, CSPKG res)
        {
            if (!IsAnswer(result, res, CSCMDID.CS_CMD_FAMILY_TASK_OBJ_EXCHANGE_RES) || res.stBody.stCSFamilyTaskObjExchangeRes == null)
            {
                return;
            }
            CSFamilyTaskObjExchangeRes body = res.stBody.stCSFamilyTaskObjExchangeRes;
            if (!CheckResult(body.iResult))
            {
                return;
            }
            MonoSingleton<BackpackManager>.GetInstance().RemoveEquipment(putOnItemID, putOnItemNum);
            mCurPutOn[putOnItemID] = body.dwPutOnNum;
            Singleton<FamilyShopManager>.GetInstance().SetHelpGongNum(body.dwHelpGong);
            MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("FAMILY_PUT_ON_SUCCESS", gainHelpGong));
            RequestTaskItemInfoList();
        });
    }

    /// <summary>Whether the guild's popularity is below its minimum (then building and upgrades are refused).</summary>
    public bool IsFamilyPopularityShortage()
    {
        return myfamilyBriefInfo != null && myfamilyBriefInfo.familyPopularityNum < myfamilyBriefInfo.familyMinPopularity;
    }

    /// <summary>Whether the guild has value guild money; tells the player when not.</summary>
    public bool CheckFamilyMoney(uint value)
    {
        if (myfamilyBriefInfo == null)
        {
            return false;
        }
        if (myfamilyBriefInfo.familyMoney < value)
        {
            MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("FAMILY_UPGRADE_BE_SHORT_Of_FAMILY_MONEY"));
            return false;
        }
        return true;
    }

    /// <summary>Whether the guild has value build power; tells the player when not.</summary>
    public bool CheckConstructPower(uint value)
    {
        if (myfamilyBriefInfo == null)
        {
            return false;
        }
        if (myfamilyBriefInfo.familyContructPower < value)
        {
            MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("CSERR_FAMILY_POWER_NOT_ENOUGH"));
            return false;
        }
        return true;
    }

    /// <summary>Whether the player has value diamonds (UITools.CheckDiamond: offers the diamond store when short).</summary>
    public bool CheckDiamond(int value)
    {
        return UITools.CheckDiamond(value);
    }

    /// <summary>Whether the player is a full member of a guild.</summary>
    public bool HasFamily()
    {
        return status == FAMILY_STATUS_TYPE.FAMILY_STATUS_FULFILLED && belongInfo.familyId != 0;
    }

    /// <summary>Whether the player owns the guild they belong to.</summary>
    public bool IsFamilyOwner()
    {
        Character leader = MonoSingleton<LeaderCharacterManager>.GetInstance().LeaderCharacter;
        return HasFamily() && leader != null && belongInfo.ownerRoleID == leader.code;
    }

    /// <summary>Whether the player's role has reached level; shows tip when not.</summary>
    public bool CheckLeaderLevel(uint level, string tip)
    {
        Character leader = MonoSingleton<LeaderCharacterManager>.GetInstance().LeaderCharacter;
        if (leader != null && leader.Level >= level)
        {
            return true;
        }
        MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(tip);
        return false;
    }

    /// <summary>A guild list tab's data came (its FamilyListType as an int).</summary>
    public event FamilyManagerDataEvent<int> FamilyListChangeEvent;

    private ListView<CreatingFamilyInfo> mCreatingList = new ListView<CreatingFamilyInfo>();

    /// <summary>The guilds being founded, as the guild list shows them.</summary>
    public ListView<CreatingFamilyInfo> GetFamilyCreatingList()
    {
        return mCreatingList;
    }

    /// <summary>Asks for the founded guilds; the reply replaces GetFamilyCreatedList and raises FamilyListChangeEvent.</summary>
    public void RequestCreatedFamilyList()
    {
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CS_CMD_FAMILY_CREATED_LIST_REQ);
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, delegate (CSMsgResult result, CSPKG res)
        {
            if (!IsAnswer(result, res, CSCMDID.CS_CMD_FAMILY_CREATED_LIST_RES) || res.stBody.stCSFamilyCreatedListRes == null)
            {
                return;
            }
            CSFamilyCreatedListRes body = res.stBody.stCSFamilyCreatedListRes;
            if (!CheckResult(body.iResult))
            {
                return;
            }
            mCreatedList.Clear();
            for (int i = 0; i < body.astFamilyList.Length; i++)
            {
                CSCreatedFamilyInfo row = body.astFamilyList[i];
                if (row == null)
                {
                    continue;
                }
                CreatedFamilyInfo info = new CreatedFamilyInfo();
                info.familyId = row.ullFamilyGUID;
                info.familyName = StringHelper.BytesToString(row.szFamilyName);
                info.familyLevel = row.dwLevel;
                info.fightPoint = row.dwFightPoint;
                info.ownerRoleName = StringHelper.BytesToString(row.szOwnerRoleName);
                info.familyCurMemberNum = row.dwCurMemberNum;
                info.familyMaxMemberNum = row.dwMaxMemberNum;
                info.applyState = row.bApplyState;
                info.outTimeSec = row.ullOutTimeSec;
                mCreatedList.Add(info);
            }
            if (FamilyListChangeEvent != null)
            {
                FamilyListChangeEvent((int)FamilyListType.LIST_TYPE_CREATED);
            }
        });
    }

    /// <summary>Asks for the guilds being founded; the reply replaces GetFamilyCreatingList and raises FamilyListChangeEvent.</summary>
    public void RequestCreatingFamilyList()
    {
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CS_CMD_FAMILY_CREATING_LIST_REQ);
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, delegate (CSMsgResult result, CSPKG res)
        {
            if (!IsAnswer(result, res, CSCMDID.CS_CMD_FAMILY_CREATING_LIST_RES) || res.stBody.stCSFamilyCreatingListRes == null)
            {
                return;
            }
            CSFamilyCreatingListRes body = res.stBody.stCSFamilyCreatingListRes;
            if (!CheckResult(body.iResult))
            {
                return;
            }
            mCreatingList.Clear();
            for (int i = 0; i < body.astFamilyList.Length; i++)
            {
                CSCreatingFamilyInfo row = body.astFamilyList[i];
                if (row == null)
                {
                    continue;
                }
                CreatingFamilyInfo info = new CreatingFamilyInfo();
                info.familyId = row.ullFamilyGUID;
                info.familyName = StringHelper.BytesToString(row.szFamilyName);
                info.ownerRoleID = row.ullOwnerRoleID;
                info.ownerRoleName = StringHelper.BytesToString(row.szOwnerRoleName);
                info.limitTime = row.ullLimitTime;
                info.signCount = row.dwSignCount;
                info.needSignCount = row.dwNeedSignCount;
                info.aplyStatus = row.bApplyStatus;
                mCreatingList.Add(info);
            }
            if (FamilyListChangeEvent != null)
            {
                FamilyListChangeEvent((int)FamilyListType.LIST_TYPE_CREATING);
            }
        });
    }

    /// <summary>Where loading the friends to invite when founding a guild stands.</summary>
    public enum FamilyLoadFriendStatus
    {
        /// <summary>Not asked for on this visit of the founding screens.</summary>
        NoClick,
        /// <summary>Asked for, no answer yet.</summary>
        FamilyLoad_Loading,
        /// <summary>The friends without a guild are here (game and social friends).</summary>
        FamilyLoad_NoFriend_Other,
    }

    /// <summary>The most friends that may be invited to sign a new guild.</summary>
    public const int MAX_FAMILY_INVITE_NUM = 30;

    public FamilyLoadFriendStatus loadFriendState = FamilyLoadFriendStatus.NoClick;

    /// <summary>The friends ticked to be invited to sign the guild being founded.</summary>
    public ListView<FamilyFriendInfo> mSelectFamilyFriendList = new ListView<FamilyFriendInfo>();

    /// <summary>The count of invited friends changed.</summary>
    public event FamilyManagerDataEvent<int> InviteNumChange;
    /// <summary>The friends to invite came.</summary>
    public event FamilyManagerVoidEvent RefreshFriendPanel;
    /// <summary>The friends to invite came (the sign-way step counts them).</summary>
    public event FamilyManagerVoidEvent familyRefreshSignPanelEvent;

    private ListView<FamilyFriendInfo> mRoleFriendList = new ListView<FamilyFriendInfo>();
    private ListView<FamilyFriendInfo> mSocialFriendList = new ListView<FamilyFriendInfo>();

    /// <summary>The friends without a guild of a kind.</summary>
    public ListView<FamilyFriendInfo> GetFriendList(FamilyFriendType type)
    {
        return type == FamilyFriendType.FamilyInvitedType_SocialFriend ? mSocialFriendList : mRoleFriendList;
    }

    /// <summary>How many friends (game and social) have no guild.</summary>
    public int GetNoFamilyFriendNum()
    {
        return mRoleFriendList.Count + mSocialFriendList.Count;
    }

    /// <summary>Forgets the friends and the invitations of the founding screens.</summary>
    public void ClearFriendList()
    {
        mRoleFriendList.Clear();
        mSocialFriendList.Clear();
        mSelectFamilyFriendList.Clear();
        loadFriendState = FamilyLoadFriendStatus.NoClick;
        if (InviteNumChange != null)
        {
            InviteNumChange(0);
        }
    }

    /// <summary>Whether the friend is ticked to be invited.</summary>
    public bool IsFriendInvited(FamilyFriendInfo friend)
    {
        return friend != null && FindInvited(friend.roleId) >= 0;
    }

    /// <summary>Whether another friend may still be invited.</summary>
    public bool IsInvitable()
    {
        return mSelectFamilyFriendList.Count < MAX_FAMILY_INVITE_NUM;
    }

    /// <summary>Ticks or unticks a friend to invite, and tells InviteNumChange.</summary>
    public void SetFreindInviteToggle(FamilyFriendInfo friend, bool invite)
    {
        if (friend == null)
        {
            return;
        }
        int at = FindInvited(friend.roleId);
        if (invite && at < 0)
        {
            mSelectFamilyFriendList.Add(friend);
        }
        else if (!invite && at >= 0)
        {
            mSelectFamilyFriendList.RemoveAt(at);
        }
        if (InviteNumChange != null)
        {
            InviteNumChange(mSelectFamilyFriendList.Count);
        }
    }

    private int FindInvited(ulong roleId)
    {
        for (int i = 0; i < mSelectFamilyFriendList.Count; i++)
        {
            if (mSelectFamilyFriendList[i].roleId == roleId)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>Asks for the friends without a guild; the answer fills GetFriendList and tells the founding screens.</summary>
    public void RequestAllFriendList()
    {
        loadFriendState = FamilyLoadFriendStatus.FamilyLoad_Loading;
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CS_CMD_FAMILY_FRIEND_LIST_REQ);
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, delegate (CSMsgResult result, CSPKG res)
        {
            if (!IsAnswer(result, res, CSCMDID.CS_CMD_FAMILY_FRIEND_LIST_RES) || res.stBody.stCSFamilyFriendListRes == null)
            {
                loadFriendState = FamilyLoadFriendStatus.NoClick;
                return;
            }
            CSFamilyFriendListRes body = res.stBody.stCSFamilyFriendListRes;
            if (!CheckResult(body.iResult))
            {
                loadFriendState = FamilyLoadFriendStatus.NoClick;
                return;
            }
            mRoleFriendList.Clear();
            mSocialFriendList.Clear();
            for (int i = 0; i < body.astFriendList.Length; i++)
            {
                CSFamilyFriendInfo row = body.astFriendList[i];
                if (row == null)
                {
                    continue;
                }
                FamilyFriendInfo info = new FamilyFriendInfo();
                info.roleId = row.ullRoleID;
                info.roleName = StringHelper.BytesToString(row.szRoleName);
                info.socialName = StringHelper.BytesToString(row.szSocialName);
                info.iconUrl = StringHelper.BytesToString(row.szIconUrl);
                info.faceFrameId = row.dwFaceFrameID;
                info.level = row.dwLevel;
                info.fightPoint = row.dwFightPoint;
                info.profession = row.dwProfession;
                GetFriendList((FamilyFriendType)row.bFriendType).Add(info);
            }
            loadFriendState = FamilyLoadFriendStatus.FamilyLoad_NoFriend_Other;
            if (RefreshFriendPanel != null)
            {
                RefreshFriendPanel();
            }
            if (familyRefreshSignPanelEvent != null)
            {
                familyRefreshSignPanelEvent();
            }
        });
    }

    /// <summary>
    /// Founds a guild of that name, signed the given way, inviting the friends given; on success
    /// the player's guild status is asked for again (the new guild collects signatures).
    /// </summary>
    public void CreateFamily(string name, FAMILY_SIGN_WAY signWay, ListView<FamilyFriendInfo> invited)
    {
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CS_CMD_FAMILY_CREATE_REQ);
        msg.stBody.stCSFamilyCreateReq.szFamilyName = StringHelper.StringToUTF8Bytes(name);
        msg.stBody.stCSFamilyCreateReq.bSignWay = (byte)signWay;
        int count = invited == null ? 0 : invited.Count;
        ulong[] roleIds = new ulong[count];
        for (int i = 0; i < count; i++)
        {
            roleIds[i] = invited[i].roleId;
        }
        msg.stBody.stCSFamilyCreateReq.aullInviteRoleID = roleIds;
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, delegate (CSMsgResult result, CSPKG res)
        {
            if (!IsAnswer(result, res, CSCMDID.CS_CMD_FAMILY_CREATE_RES) || res.stBody.stCSFamilyCreateRes == null)
            {
                return;
            }
            if (!CheckResult(res.stBody.stCSFamilyCreateRes.iResult))
            {
                return;
            }
            ClearFriendList();
            RequestBelongInfo();
        });
    }

    /// <summary>
    /// Whether the player's role may found a guild: it needs the level the founding table asks of
    /// the players who sign (createData.wSignMemberLevel); shows the tip when not.
    /// </summary>
    public bool CheckCreateFamilyNeedLeaderLevel()
    {
        FamilyCreateData data = Singleton<FamilyConstDataManager>.GetInstance().createData;
        uint level = data == null ? 0u : data.wSignMemberLevel;
        return CheckLeaderLevel(level, Localization.instance.Get("CREATE_FAMILY_NEED_LEVEL", level));
    }

    /// <summary>The guild map's follow panel is to be shown again.</summary>
    public event FamilyManagerVoidEvent familyShowFollowPanelEvent;
    /// <summary>The guild map's task panel is to be shown (true) or hidden (false).</summary>
    public event FamilyManagerDataEvent<bool> familyTaskPanelEvent;

    /// <summary>Shows or hides the guild map's task panel (familyTaskPanelEvent).</summary>
    public void ShowTaskPanel(bool show)
    {
        if (familyTaskPanelEvent != null)
        {
            familyTaskPanelEvent(show);
        }
    }

    /// <summary>The volunteer leader's info came (RequestZijianInfo).</summary>
    public event FamilyManagerDataEvent<FamilyZijianInfo> GetZijianInfoEvent;

    /// <summary>Asks who volunteers to lead the guild; the reply raises GetZijianInfoEvent.</summary>
    public void RequestZijianInfo()
    {
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CS_CMD_FAMILY_ZIJIAN_INFO_REQ);
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, delegate (CSMsgResult result, CSPKG res)
        {
            if (!IsAnswer(result, res, CSCMDID.CS_CMD_FAMILY_ZIJIAN_INFO_RES) || res.stBody.stCSFamilyZijianInfoRes == null)
            {
                return;
            }
            CSFamilyZijianInfoRes body = res.stBody.stCSFamilyZijianInfoRes;
            if (!CheckResult(body.iResult))
            {
                return;
            }
            FamilyZijianInfo info = new FamilyZijianInfo();
            info.zijianName = StringHelper.BytesToString(body.szZijianName);
            info.ownerName = StringHelper.BytesToString(body.szOwnerName);
            info.time = body.ullTime;
            if (GetZijianInfoEvent != null)
            {
                GetZijianInfoEvent(info);
            }
        });
    }

    /// <summary>The leader turns the volunteer down; success shows its tip, a failure its error.</summary>
    public void RequestRejectZijian()
    {
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CS_CMD_FAMILY_REJECT_ZIJIAN_REQ);
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, delegate (CSMsgResult result, CSPKG res)
        {
            if (!IsAnswer(result, res, CSCMDID.CS_CMD_FAMILY_REJECT_ZIJIAN_RES) || res.stBody.stCSFamilyRejectZijianRes == null)
            {
                return;
            }
            if (CheckResult(res.stBody.stCSFamilyRejectZijianRes.iResult))
            {
                MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("FAMILY_REJECT_ZIJIAN_SUCCESS"));
            }
        });
    }

    /// <summary>
    /// Raises my guild to level; on success the tip shows and the overview is asked for again
    /// (level, guild money and construction power changed).
    /// </summary>
    public void RequestUpgradeFamily(uint level)
    {
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CS_CMD_FAMILY_UPGRADE_REQ);
        msg.stBody.stCSFamilyUpgradeReq.dwLevel = level;
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, delegate (CSMsgResult result, CSPKG res)
        {
            if (!IsAnswer(result, res, CSCMDID.CS_CMD_FAMILY_UPGRADE_RES) || res.stBody.stCSFamilyUpgradeRes == null)
            {
                return;
            }
            if (CheckResult(res.stBody.stCSFamilyUpgradeRes.iResult))
            {
                MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("FAMILY_UPGRADE_SUCCESS", level));
                RequestMyFamilyBriefInfo();
            }
        });
    }

    /// <summary>The guild leadership was handed over by the player (RequestManageMemeber).</summary>
    public event FamilyManagerVoidEvent ChangeFamilyOwnerSuccess;

    /// <summary>The guild window to open once the guild map is entered (NONE: only the map).</summary>
    public UIFamilyManagerViewType enterType = UIFamilyManagerViewType.NONE;

    /// <summary>The guild map is being left: its manager takes the map down.</summary>
    public event FamilyManagerVoidEvent ExitFamilyMapDestroyEvent;

    /// <summary>Tells ExitFamilyMapDestroyEvent's listeners that the guild map is left.</summary>
    public void NotifyExitFamilyMapDestroy()
    {
        if (ExitFamilyMapDestroyEvent != null)
        {
            ExitFamilyMapDestroyEvent();
        }
    }

    /// <summary>Takes a changed attribute of my guild into its overview and tells the screens.</summary>
    public void UpdateFamilyBriefInfo(FAMILY_ATTRIBUTE_TYPE type, ulong value)
    {
        if (myfamilyBriefInfo == null)
        {
            return;
        }
        switch (type)
        {
            case FAMILY_ATTRIBUTE_TYPE.FAMILY_ATTR_LEVEL:
                myfamilyBriefInfo.familyLevel = (uint)value;
                break;
            case FAMILY_ATTRIBUTE_TYPE.FAMILY_ATTR_MONEY:
                myfamilyBriefInfo.familyMoney = (int)value;
                break;
            case FAMILY_ATTRIBUTE_TYPE.FAMILY_ATTR_CONSTRUCT_POWER:
                myfamilyBriefInfo.familyContructPower = (uint)value;
                break;
            case FAMILY_ATTRIBUTE_TYPE.FAMILY_ATTR_POPULARITY:
                myfamilyBriefInfo.familyPopularityNum = (uint)value;
                break;
            default:
                return;
        }
        RaiseBriefInfoChanged();
    }

    /// <summary>
    /// Leaves the guild map for the hall: HallState takes over (leaving FamilyMapState fires
    /// ExitFamilyMapDestroyEvent, which takes the map down). Once the hall is up its camera goes
    /// to hallType, the hall shows viewType, and then onHall runs (may be null). Both links open
    /// the hall the same way.
    /// </summary>
    public void BackToHall(UIHallManager.ViewType viewType, UIBattleFailLinkItem.LinkType linkType, System.Action onHall, HallScene.HallType hallType)
    {
        MonoSingleton<Boot>.GetInstance().RootStateMachine.ChangeState("HallState");
        Boot.StartGlobalCoroutine(OpenHallView(viewType, onHall, hallType));
    }

    private System.Collections.IEnumerator OpenHallView(UIHallManager.ViewType viewType, System.Action onHall, HallScene.HallType hallType)
    {
        while (HallScene.instance == null || !MonoSingleton<UIHallManager>.HasInstance())
        {
            yield return null;
        }
        // One frame more, so the hall's own start (the main view) has run first.
        yield return null;
        UIHallManager hall = MonoSingleton<UIHallManager>.GetInstance();
        hall.hallScene.PlayCameraAction(hallType, delegate
        {
            hall.ChangeViewType(viewType);
            if (onHall != null)
            {
                onHall();
            }
        });
    }

    /// <summary>
    /// Asks for the player's guild status again; then, in the hall, a member enters the guild map
    /// and a player without a guild gets the hall's guild screen (to join or found one).
    /// </summary>
    public void RequestBelongInfoThenEnterFamily()
    {
        RequestBelongInfo(delegate
        {
            if (!(MonoSingleton<Boot>.GetInstance().RootStateMachine.TopState() is HallState))
            {
                return;
            }
            if (HasFamily())
            {
                MonoSingleton<FamilyMapManager>.GetInstance().CheckMemberInfoBeforeEnterMap();
            }
            else
            {
                MonoSingleton<UIHallManager>.GetInstance().ChangeViewType(UIHallManager.ViewType.Family);
            }
        });
    }

    /// <summary>
    /// Leaves the guild; on success the player belongs to no guild, the member list empties
    /// (familyResetMemberListEvent) and the hall shows its guild screen.
    /// </summary>
    public void RequestLeaveFamily()
    {
        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CS_CMD_FAMILY_LEAVE_REQ);
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, delegate (CSMsgResult result, CSPKG res)
        {
            if (!IsAnswer(result, res, CSCMDID.CS_CMD_FAMILY_LEAVE_RES) || res.stBody.stCSFamilyLeaveRes == null)
            {
                return;
            }
            if (!CheckResult(res.stBody.stCSFamilyLeaveRes.iResult))
            {
                return;
            }
            ClearBelonging();
            if (MonoSingleton<Boot>.GetInstance().RootStateMachine.TopState() is HallState)
            {
                MonoSingleton<UIHallManager>.GetInstance().ChangeViewType(UIHallManager.ViewType.Family);
            }
        });
    }

    /// <summary>On the guild map: goes back to the hall first, and leaves the guild once the hall is up.</summary>
    public void RequestExitMapBeforeLeaveFamily()
    {
        BackToHall(UIHallManager.ViewType.Family, UIBattleFailLinkItem.LinkType.ToHall, RequestLeaveFamily, HallScene.HallType.FAMILY_TYPE);
    }
}
