/*
 * Displays one recommended or searched player and offers two actions, opening that player's detail
 * panel or sending a friend request. RefreshContent stores the RecommendFriend record, and both
 * click handlers read from that stored record.
 */
using UnityEngine;
using Assets.Scripts.Common;
using PkgCS;

public class UISearchFriendItem : ScrollViewAdapterItemBase
{
    public UICommSocialPlayerItem socialPlayerItem;

    public GameObject showDetailBtn;
    public GameObject addBtn;

    private RecommendFriend _friend;

    void Awake()
    {
        UIEventListener.Get(showDetailBtn).onClick = ShowDetailBtnClickHandler;
        UIEventListener.Get(addBtn.gameObject).onClick = AddBtnClickHandler;
    }
    void OnDisable()
    {
    }
    public void RefreshContent(RecommendFriend friend)
    {
        _friend = friend;
        // A level of 0 is raised to 1 on the shared RecommendFriend object itself, so the detail
        // panel and any later reader also see 1.
        if (_friend.level == 0)
        {
            _friend.level = 1u;
        }
        
        SocialPlayerInfo _info = new SocialPlayerInfo();
        _info.fightPower = _friend.battlePower;
        _info.frameIconID = _friend.faceFrameID;
        _info.gameName = _friend.roleName;
        _info.portrait = _friend.iconUrl;
        _info.profession = (int)_friend.profession;
        _info.roleLevel = _friend.level;

        socialPlayerItem.RefreshContent(_info);
    }

    /// <summary>
    /// The attribute pile carries only the member id and level, unlike the friend-list row, which
    /// also sends profession.
    /// </summary>
    void ShowDetailBtnClickHandler(GameObject go)
    {
        RankFriendDetail rankFriendInfo = new RankFriendDetail();
        rankFriendInfo.openID = StringHelper.BytesToString(_friend.openID);
        rankFriendInfo.code = _friend.code;
        rankFriendInfo.gameName = _friend.roleName;
        rankFriendInfo.portrait = _friend.iconUrl;
        rankFriendInfo.socialName = _friend.name;
        rankFriendInfo.fightPower = _friend.battlePower;
        rankFriendInfo.frameIconID = _friend.faceFrameID;
        rankFriendInfo.roleAtttrPile = CommonAttributePile.Transform(new RoleAttrPile());
        if (rankFriendInfo.roleAtttrPile != null)
        {
            rankFriendInfo.roleAtttrPile.AddAttr64((byte)RoleAttr.RA_MEMBERID, _friend.code);
            rankFriendInfo.roleAtttrPile.AddAttr((byte)RoleAttr.RA_LEVEL, _friend.level);
        }
        MonoSingleton<UICommonManager>.GetInstance().hallRankFriendDetailPanel.RequestRankPlayerInfo(rankFriendInfo);
    }

    void AddBtnClickHandler(GameObject go)
    {
        Singleton<FriendManager>.GetInstance().RequestAddFriend(_friend);
    }
}
