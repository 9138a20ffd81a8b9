using Assets.Scripts.Common;
using PkgCS;

/// <summary>
/// A player's details, opened from a friend, invite or search row: shows what the row knows at
/// once, then asks the server for the role's brief (by role id) and shows the fresh name, level
/// and fight power when it comes.
/// </summary>
public class UIHallRankFriendDetailPanel : UIBaseControl
{
    public UILabel gameNameLbl;
    public UILabel socialNameLbl;
    public UILabel roleIdLbl;
    public UILabel levelLbl;
    public UILabel fightPowerLbl;
    public UIEventListener closeBtn;

    /// <summary>Told true when the panel opens from the guild map and false when it closes.</summary>
    public delegate void DetailEnableDelegate(bool enable);

    private RankFriendDetail mDetail;
    private ulong mRoleID;
    private DetailEnableDelegate mOnDetailEnable;

    protected override void OnInitialize()
    {
        if (null != closeBtn)
        {
            closeBtn.onClick = delegate { controlEnabled = false; };
        }
    }

    public void RequestRankPlayerInfo(RankFriendDetail detail)
    {
        if (null == detail)
        {
            return;
        }
        mDetail = detail;
        controlEnabled = true;
        uint level = 0;
        ulong roleID = detail.code;
        if (null != detail.roleAtttrPile)
        {
            level = detail.roleAtttrPile.GetAttr((byte)RoleAttr.RA_LEVEL);
            if (detail.roleAtttrPile.GetAttr64((byte)RoleAttr.RA_MEMBERID) != 0)
            {
                roleID = detail.roleAtttrPile.GetAttr64((byte)RoleAttr.RA_MEMBERID);
            }
        }
        mRoleID = roleID;
        Show(detail.gameName, detail.socialName, roleID, level, detail.fightPower);

        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CS_QUERY_ROLE_BRIEF_BY_ID_REQ);
        msg.stBody.stCSQueryRoleBriefByIDReq.ullRoleID = roleID;
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, OnRoleBriefRes);
    }

    /// <summary>
    /// As RequestRankPlayerInfo, from the guild map: onDetailEnable is told true now and false
    /// when the panel closes (the map disables its joystick meanwhile).
    /// </summary>
    public void RequestRankPlayerInfoFromFamilyMap(RankFriendDetail detail, DetailEnableDelegate onDetailEnable)
    {
        if (null == detail)
        {
            return;
        }
        mOnDetailEnable = onDetailEnable;
        RequestRankPlayerInfo(detail);
        if (null != mOnDetailEnable)
        {
            mOnDetailEnable(true);
        }
    }

    protected override void OnControlDisable()
    {
        if (null != mOnDetailEnable)
        {
            DetailEnableDelegate onDetailEnable = mOnDetailEnable;
            mOnDetailEnable = null;
            onDetailEnable(false);
        }
    }

    private void OnRoleBriefRes(CSMsgResult result, CSPKG msg)
    {
        if (result != CSMsgResult.Success || null == msg || null == msg.stBody.stCSQueryRoleBriefByIDRes)
        {
            ssLogger.LogError(string.Format("Player detail request failed: {0}", result));
            return;
        }
        CSQueryRoleBriefByIDRes res = msg.stBody.stCSQueryRoleBriefByIDRes;
        // A late reply for a player no longer shown, or about another role, is dropped.
        if (res.iResult != 0 || null == mDetail || !controlEnabled || res.ullRoleID != mRoleID)
        {
            return;
        }
        Show(StringHelper.BytesToString(res.szRoleName), StringHelper.BytesToString(res.szNickName), res.ullRoleID, res.dwLevel, res.dwFightValue);
    }

    private void Show(string gameName, string socialName, ulong roleID, uint level, uint fightPower)
    {
        if (null != gameNameLbl)
        {
            gameNameLbl.text = gameName;
        }
        if (null != socialNameLbl)
        {
            socialNameLbl.text = socialName;
        }
        if (null != roleIdLbl)
        {
            roleIdLbl.text = roleID.ToString();
        }
        if (null != levelLbl)
        {
            levelLbl.text = level.ToString();
        }
        if (null != fightPowerLbl)
        {
            fightPowerLbl.text = fightPower.ToString();
        }
    }
}
