/*
 * A friend-search tab that listens to FriendManager events while enabled, prunes the shared
 * recommendation and block lists each time it is shown, and redraws its list when recommendations
 * or the current search result change. On enable it drops block entries that match a recommended
 * player, then drops recommended players that RankMgr already counts as game friends. It then
 * either asks the manager for a new random invite selection or clears the list. RefreshList copies
 * the invite list, pins the current search result to the top and hands the copy to the list
 * widget. A find-by-ID panel is loaded on a button click and destroyed through its close delegate.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIAddFriendControl : UIBaseControl 
{
    public UISearchFriendList friendList;
    /// <summary>
    /// Local copy of the manager's invite list, rebuilt on each RefreshList and reordered freely
    /// because it is not the manager's own list.
    /// </summary>
    private ListView<Friend> _recommendFriendList;
    public GameObject friendSearchTips;
    public UILabel myIdLabel;
    private UIFindFriendPanel findFriendPanel;
    public UIEventListener findFriendBtn;
    /// <summary>
    /// Resource path of the find-friend panel prefab; it is loaded again each time the panel is
    /// opened after being closed.
    /// </summary>
    private string findFriendPanelPath = "UIPrefabs/Friend/FindFriendPanel";

    private void Awake()
    {
        // Assigning rather than adding makes this the button's only click handler.
        findFriendBtn.onClick = OpenFindFriendPanel;
    }

	protected override void OnIntializeRepeat()
	{
        // The search tips are hidden only in the iOS check version; otherwise their visibility is
        // left as it is.
        if (friendSearchTips != null && TdirManager.IsIOSCheckVersion)
        {
            friendSearchTips.SetActive(false);
        }
	}

    protected override void OnDispose()
    {
        // OnControlDisable also calls this, so each disable removes what the matching enable added
        // and handlers never stack across enable/disable cycles.
        FriendManager.GetInstance().onSearchedFriendChanged -= RefreshList;
        FriendManager.GetInstance().onRecommendFriendChanged -= RefreshList;
        FriendManager.GetInstance().onRecommendFriendFresh -= RefreshContent;
    }

    protected override void OnControlDisable()
    {
        OnDispose();
    }

    protected override void OnControlEnable()
    {
        FriendManager.GetInstance().onSearchedFriendChanged += RefreshList;
        FriendManager.GetInstance().onRecommendFriendChanged += RefreshList;
        FriendManager.GetInstance().onRecommendFriendFresh += RefreshContent;

        // Matching blocks are collected first and removed afterwards, so blockList is not changed
        // while it is being indexed. A block that matches two recommendations is added twice, and
        // the second Remove finds nothing.
        ListView<Block> deleteBlock = new ListView<Block>();
        for (int i = 0; i < BlockManager.GetInstance().blockList.Count; i++)
        {
            for (int j = 0; j < FriendManager.GetInstance()._recommendFriendList.Count; j++)
            {
                RecommendFriend recommend = FriendManager.GetInstance()._recommendFriendList[j];
                Block block = BlockManager.GetInstance().blockList[i];
                if (null == recommend 
                    || null == block)
                {
                    continue;
                }

                // A block matches only when both the decoded openID string and the code equal the
                // recommendation's.
                if (StringHelper.BytesToString(recommend.openID) == block.openID 
                    && recommend.code == block.code)
                {
                    deleteBlock.Add(block);
                }
            }
        }
        for (int i = 0; i < deleteBlock.Count; i++)
        {
            BlockManager.GetInstance().blockList.Remove(deleteBlock[i]);
        }

        if(FriendManager.GetInstance()._recommendFriendList.Count > 0)
        {
            // Walks backwards so that removing entry i does not shift the entries still to be
            // visited.
            for(int i = FriendManager.GetInstance()._recommendFriendList.Count - 1; i >= 0; i --)
            {
                if(RankMgr.GetInstance().IsGameFriend(StringHelper.BytesToString(FriendManager.GetInstance()._recommendFriendList[i].openID), FriendManager.GetInstance()._recommendFriendList[i].code))
                {
                    FriendManager.GetInstance()._recommendFriendList.Remove(FriendManager.GetInstance()._recommendFriendList[i]);
                }
            }
        }

		// In friend-hall mode the list is neither refreshed nor cleared here.
		if( !FriendHallManager.IsFriendHall ){
			if (FriendManager.GetInstance().CheckRecommendFriendValidForInvite())
            {
                // This only asks the manager for a new random selection; the widget itself is
                // filled by RefreshList, which runs from the subscribed manager events.
                RefreshContent();
            }
            else
            {
                friendList.ClearContent();
            }
        }

        if(null != myIdLabel)
        {
            myIdLabel.text = Localization.instance.Get("FIND_FRIEND_ROLE_ID", LeaderCharacterManager.GetInstance().GetSearchID());
        }
    }

    public void RefreshContent()
    {
        // Also subscribed to onRecommendFriendFresh, so a fresh-recommendation event triggers a
        // new random pick.
        FriendManager.GetInstance().RandomRecommendFriendListForInvite();
    }

    private void OnDisable()
    {
        // Clears the local copy and the manager's current search, so a reopened tab starts without
        // a pinned search result.
        _recommendFriendList = null;
        FriendManager.GetInstance().ClearSearchFriend();
    }

    public void RefreshList()
    {
        // Manager events can arrive while this object is inactive; in that case nothing is
        // redrawn.
        if(!gameObject.activeSelf)
        {
            return;
        }
        // GetRange(0, Count) makes a copy of the list, so the moves below leave the manager's list
        // order unchanged.
        _recommendFriendList = FriendManager.GetInstance().RecommendFriendListForInvite.GetRange(0, FriendManager.GetInstance().RecommendFriendListForInvite.Count);
        bool search = false;
        RecommendFriend searchFriend = FriendManager.GetInstance().CurSearchFriend;
        if (null != searchFriend && null != _recommendFriendList)
        {
            // Any entry whose name equals the search result's name is moved to index 0. Example:
            // [A, S, C] with search S gives, at i = 1, [A, C] and then [S, A, C].
            for(int i = 0; i < _recommendFriendList.Count; i ++)
            {
                RecommendFriend friend = _recommendFriendList[i] as RecommendFriend;
                if(null != friend && friend.name == searchFriend.name)
                {
                    _recommendFriendList.Remove(friend);
                    _recommendFriendList.Insert(0, friend);
                    search = true;
                }
            }
            // If no entry matched by name, the search result itself is put first, so it always
            // heads the list.
            if(!search)
            {
                _recommendFriendList.Insert(0, searchFriend);
            }
        }
        friendList.RefreshContent(_recommendFriendList);
    }

    public GameObject GetNewbieGuideAddFriendGameObject()
    {
        // Returns null when no list widget is assigned; otherwise the list supplies the object
        // used by the newbie guide.
        if(null != friendList)
        {
            return friendList.GetNewbieGuideAddFriendGameObject();
        }
        return null;
    }

    private void OpenFindFriendPanel(GameObject go)
    {
        // A panel is created only when none is open, so clicking again while it is open does
        // nothing.
        if(null == findFriendPanel)
        {
            GameObject prefab = ResourceLoader.Load(findFriendPanelPath) as GameObject;
            if (null != prefab)
            {
                GameObject panelObject = UITools.Instantiate(prefab, transform) as GameObject;
                if (null != panelObject)
                {
                    findFriendPanel = panelObject.GetComponent<UIFindFriendPanel>();
                    // The panel closes itself through this delegate, which hands teardown back to
                    // this control.
                    findFriendPanel.CloseDelegate = CloseFindFriendPanel;
                }
            }
        }
    }

    private void CloseFindFriendPanel()
    {
        if(null != findFriendPanel)
        {
            // The delegate is cleared before Dispose and Destroy, and the field is set to null so
            // the next click loads the prefab again.
            findFriendPanel.CloseDelegate = null;
            findFriendPanel.Dispose();
            GameObject.Destroy(findFriendPanel.gameObject);
            findFriendPanel = null;
        }
    }
}
