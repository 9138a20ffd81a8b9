/*
 * A popup shown when another family member is tapped on the family map, with buttons for block,
 * detail view, chat and close. RefreshContent stores the member and whether they are a social
 * friend. The handlers wired in Awake read that stored member, so RefreshContent must run before
 * any click. Block asks for confirmation and then sends a block request. Detail builds a
 * RankFriendDetail, hands it to the rank detail panel, and passes onDetailEnable so the joystick
 * is disabled while the detail is open. Chat opens a chat tab keyed by the member's role ID.
 */
using Assets.Scripts.Common;
using PkgCS;
using UnityEngine;

public class UIFamilyMapClickShowPanel : MonoBehaviour
{
    public UILabel nameLabel;

    public UIEventListener blackListBtn;

    public UIEventListener checkBtn;

    public UIEventListener chatBtn;

    public UIEventListener CloseBtn;

    /// <summary>
    /// The member from the last RefreshContent call; it is null before the first call.
    /// </summary>
    private FamilyMemberInfo _info;

    // 发起聊天时增加判断，如果没有此人为好友，就不能发起聊天
    private bool _isSocialFriend;

    void Awake()
    {
        // These are assigned without null checks, so all four listeners must be set in the prefab.
        // The chat button calls ChatItemHandler, not onChatClick.
        blackListBtn.onClick = onBlackListClick;
        chatBtn.onClick = ChatItemHandler;
        checkBtn.onClick = onCheckClick;
        CloseBtn.onClick = onCloseClick;

    }

    public void RefreshContent(FamilyMemberInfo info, bool isSocialFriend)
    {
        // Both values are stored even when info is null; the label is only updated when both the
        // label and info exist.
        _info = info;
        _isSocialFriend = isSocialFriend;
        if (nameLabel != null && info != null)
        {
            nameLabel.text = info.roleName;
        }
    }

    void onAddFriendClick(GameObject obj)
    {
        if (_info != null)
        {
            // The open ID is sent as UTF-8 bytes along with the role ID.
            FriendManager.GetInstance().RequestAddFriend(StringHelper.StringToUTF8Bytes(_info.openId), _info.roleId);
            
        }
    }

    void onBlackListClick(GameObject obj)
    {
        if (_info == null)
        {
            return;
        }

        // Confirm goes to BlockFriendConfirm, and cancel goes to the empty BlockFriendCancel.
        MonoSingleton<UICommonManager>.GetInstance().messageBoxControl.ShowMessage(Localization.instance.Get("IsBlockFriend"), BlockFriendConfirm, BlockFriendCancel);
    }

    void onChatClick(GameObject obj)
    {
        // For a social friend, opens a chat tab with the fixed ID "#familyChatID". Otherwise it
        // sends a chat-letter request of type 6 carrying the member's open ID and role ID, and
        // ResponsePrivateChat handles the reply.
        if (_isSocialFriend)
        {
            MonoSingleton<UICommonManager>.GetInstance().chatRoomControl.controlEnabled = true;
            MonoSingleton<UICommonManager>.GetInstance().chatRoomControl.AddChatTab(_info.openId, _info.roleId, _info.roleName, _info.iconUrl, "#familyChatID");
        }
        else
        {
            CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CS_CMD_CHAT_LETTER_MSG_REQ);
            CSChatLetterMsgSendReq req = msg.stBody.stCSChatLetterMsgSendReq;
            req.dwType = 6u;
            req.stMsg = new ChatLetterMsgSendUnion();
            req.stMsg.stReqPrivate = new ChatLetterMsgSend_ReqPrivate();
            req.stMsg.stReqPrivate.stRoleInfo = new ChatRoleInfo();
            req.stMsg.stReqPrivate.stRoleInfo.szOpenID = StringHelper.StringToUTF8Bytes(_info.openId);
            req.stMsg.stReqPrivate.stRoleInfo.ullRoleID = _info.roleId;

            MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, ResponsePrivateChat);
        }
    }

    void ResponsePrivateChat(CSMsgResult result, CSPKG msg)
    {
        // A tip is shown only on success, with a CS_CMD_CHAT_MSG_SEND_RES reply and iResult 0. A
        // reply with that command is logged whatever its result; other commands are ignored.
        if (result == CSMsgResult.Success && msg != null)
        {
            if (msg.stHead.dwCmd == (uint)CSCMDID.CS_CMD_CHAT_MSG_SEND_RES)
            {
                CSChatMsgSendRes res = msg.stBody.stCSChatMsgSendRes;
                ssLogger.Log(string.Format("cmd is {0}, result is {1}", msg.stHead.dwCmd, res.iResult));
                if (res.iResult == 0)
                {
                    MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("HasSendPVPChatRequest"));
                }
            }
        }
    }

    void onCheckClick(GameObject obj)
    {
        var rankInfo = new RankFriendDetail();
        rankInfo.openID = _info.openId;
        rankInfo.code = _info.roleId;
        rankInfo.gameName = _info.roleName;
        rankInfo.portrait = _info.iconUrl;
        // Fight power is divided by 10 with integer division, so 12345 becomes 1234.
        rankInfo.fightPower = _info.fightPoint / 10u;
        rankInfo.frameIconID = _info.faceFrameId;
        RoleAttrPile rolePile = new RoleAttrPile();
        // The attribute pile starts from an empty RoleAttrPile and then receives the member ID,
        // profession and level.
        rankInfo.roleAtttrPile = CommonAttributePile.Transform(rolePile);
        if (rankInfo.roleAtttrPile != null)
        {
            rankInfo.roleAtttrPile.AddAttr64((byte)RoleAttr.RA_MEMBERID, _info.roleId);
            rankInfo.roleAtttrPile.AddAttr((byte)RoleAttr.RA_PROFESSION, (uint)_info.profession);
            rankInfo.roleAtttrPile.AddAttr((byte)RoleAttr.RA_LEVEL, _info.level);
        }
        MonoSingleton<UIFamilyManager>.GetInstance().hallRankFriendDetailPanel.RequestRankPlayerInfoFromFamilyMap(rankInfo, onDetailEnable);
    }

    /// <summary>
    /// 查看玩家详情时禁用操作摇杆
    /// </summary>
    /// <param name="enable"></param>
    void onDetailEnable(bool enable)
    {
        // enable true means the detail view is open, so the joystick is disabled; false turns it
        // back on.
        MonoSingleton<UIFamilyManager>.GetInstance().EnableJoyStick(!enable);
    }

    void onCloseClick(GameObject obj)
    {
        // Only hides the panel; the stored member stays until the next RefreshContent.
        gameObject.SetActive(false);
    }

    void BlockFriendConfirm(UIMessageBox mb)
    {
        // _info is checked again when the confirm button is pressed, not only when the box was
        // opened.
        if (_info == null)
        {
            return;
        }
        else
        {
            BlockManager.GetInstance().RequestAddBlock(_info.openId, _info.roleId);
        }        
    }

    void BlockFriendCancel(UIMessageBox mb)
    {
    }

    void ChatItemHandler(GameObject go)
    {
        if (_info == null)
        {
            return;
        }
        MonoSingleton<UICommonManager>.GetInstance().chatRoomControl.controlEnabled = true;
        // The tab ID comes from the role ID through FormartTabID, so each member gets their own
        // tab. onChatClick uses a fixed tab instead.
        string tab = MonoSingleton<ChatRoomManager>.GetInstance().FormartTabID(_info.roleId);
        MonoSingleton<UICommonManager>.GetInstance().chatRoomControl.AddChatTab(_info.openId, _info.roleId, _info.roleName, _info.iconUrl, tab);
    }
}
