/*
 * A panel that finds a player by numeric role ID. The input is parsed as a ulong and a query
 * packet is sent, and the screen stays locked until the response arrives. A successful response is
 * turned into a RecommendFriend and shown in the result row in place of the tip. Closing only
 * invokes CloseDelegate, so whoever created the panel has to destroy it.
 */
using Assets.Scripts.Common;
using UnityEngine;

public class UIFindFriendPanel : MonoBehaviour
{
    public UIInput Input;
    public UIEventListener ConfirmButton;
    public UIEventListener CloseButton;
    /// <summary>
    /// Set by the opener; Close invokes it and does nothing else.
    /// </summary>
    public UIEventListener.EmptyDelegate CloseDelegate;
    public UILabel Tip;
    public UISearchFriendItem ResultItem;

    public void Awake()
    {
        if (null != ConfirmButton)
        {
            ConfirmButton.onClick = ConfirmClickHandler;
        }
        if(null != CloseButton)
        {
            CloseButton.onClick = CloseClickHandler;
        }
        if (null != Tip)
        {
            Tip.gameObject.SetActive(true);
        }
        if(null != ResultItem)
        {
            // The panel opens with the tip showing and the result row hidden, until a search
            // succeeds.
            ResultItem.gameObject.SetActive(false);
        }
        if(null != Input)
        {
            Input.label.text = Localization.instance.Get("FIND_FRIEND_INPUT_TIP");
        }
    }

    private void ConfirmClickHandler(GameObject go)
    {
        if(null != Input)
        {
            ulong code;
            // Empty input, or text that is not a whole number in ulong range such as "abc" or
            // "-5", shows the first error tip and sends nothing.
            if(!string.IsNullOrEmpty(Input.value) && ulong.TryParse(Input.value, out code))
            {
                ReqFindFriend(code);
            }
            else
            {
                MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("FIND_FRIEND_ERROR1"));
            }
        }
    }

    private void ReqFindFriend(ulong code)
    {
        // The screen is locked before sending, and RspFindFriend unlocks it first thing, whatever
        // the result.
        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.LockScreen(UIScreenLockControl.LockType.Default);
        PkgCS.CSPKG msg = ssProtocolUtility.BuildCSPKG(PkgCS.CSCMDID.CS_QUERY_ROLE_BRIEF_BY_ID_REQ);
        PkgCS.CSQueryRoleBriefByIDReq req = msg.stBody.stCSQueryRoleBriefByIDReq;
        req.ullRoleID = code;
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, RspFindFriend);
    }

    private void RspFindFriend(CSMsgResult result, PkgCS.CSPKG msg)
    {
        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen();
        // Only a successful network result that carries the matching response command is parsed;
        // anything else is only logged, with no tip for the player.
        if (result == CSMsgResult.Success && null != msg && msg.stHead.dwCmd == (uint)PkgCS.CSCMDID.CS_QUERY_ROLE_BRIEF_BY_ID_RES)
        {
            PkgCS.CSQueryRoleBriefByIDRes rsp = msg.stBody.stCSQueryRoleBriefByIDRes;

            ssLogger.Log(string.Format("cmd is {0}, result is {1}", msg.stHead.dwCmd, rsp.iResult));
            // An iResult of 0 means the role was found; any other value shows the second error
            // tip.
            if (rsp.iResult == 0)
            {
                ssLogger.Log("RspFindFriend");

                RecommendFriend friend = new RecommendFriend();
                // The openID is copied as raw bytes, while the other text fields are decoded to
                // strings.
                StringHelper.strcpy(ref friend.openID, ref rsp.szOpenid);

                friend.iconUrl = StringHelper.BytesToString(rsp.szPortrait);
                friend.name = StringHelper.BytesToString(rsp.szNickName);
                friend.roleName = StringHelper.BytesToString(rsp.szRoleName);
                friend.code = rsp.ullRoleID;
                // Fight value is divided by 10, as it is for block rows.
                friend.battlePower = rsp.dwFightValue / 10;
                friend.faceFrameID = rsp.dwFaceFrameID;
                // A temporary Character is built from the character ID only to read its
                // ProfessionType.
                friend.profession = new Character(rsp.dwCharacterID, 1, (ushort)1, null, 1, 0).ProfessionType;
                friend.worldID = rsp.dwWorldID;
                friend.level = rsp.dwLevel;

                ShowResult(friend);
            }
            else
            {
                MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("FIND_FRIEND_ERROR2"));
                Debug.Log("Error "+ rsp.iResult);
            }
        }
        else
        {
            ssLogger.LogError(string.Format("Network error, code:{0}", result));
        }
    }

    private void ShowResult(RecommendFriend friend)
    {
        if(null != ResultItem)
        {
            // On a hit the result row replaces the tip, so the two are not shown together.
            ResultItem.gameObject.SetActive(true);
            ResultItem.RefreshContent(friend);
        }
        if(null != Tip)
        {
            Tip.gameObject.SetActive(false);
        }
    }

    private void CloseClickHandler(GameObject go)
    {
        Close();
    }

    private void Close()
    {
        // With no delegate set, the close button has no effect.
        if(null != CloseDelegate)
        {
            CloseDelegate();
        }
    }

    public void Dispose()
    {
    }
}
