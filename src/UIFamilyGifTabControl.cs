/*
 * Runs the family red-packet window with a send tab and a receive tab. Setup finds the two list
 * components, wires the tab bar and the sort buttons, and asks the map manager for gift config.
 * Members with the present-gift right trigger a member-list request, and others a gift-list
 * request. While enabled it follows the manager's gift-list and get-gift events, and a change of
 * tab shows one sub-panel and redraws it. Each sort button reorders the gift list from the manager
 * and hands that same list to the receive view.
 */
using System;
using UnityEngine;
using Assets.Scripts.Common;
using PkgCS;
/// <summary>
/// 家族红包面板
/// </summary>
public class UIFamilyGifTabControl : UIBaseTabBarControl
{
    /// <summary>
    /// Tab-bar indexes: 0 is the send tab, 1 the receive tab.
    /// </summary>
    private const int FamilyGiftTabTypeSend = 0;
    private const int FamilyGiftTabTypeGet = 1;

    public UITabBar tabBar;
    public UIEventListener closeButton;
    
    public GameObject mFamilySendGiftControl;
    public GameObject mFamilyGetGiftControl;

    public UIEventListener timeBtn;
    public UIEventListener senderBtn;
    public UIEventListener sendTypeBtn;
    public UIEventListener SendAmountBtn;
    public UIEventListener GiftStatusBtn;

    public GameObject giftTip;

    private bool bNeedReqGiftList = true;
    private bool bNeedReqGiftConfigList = true;

    private UIFamilyGiftGetList InfoList;
    private UIFamilyGiftSendList SendInfoList;
    private FamilyMapManager familyMapManager;
    private bool isInit;

    protected override void OnPreInitialize()
    {
        if (mFamilyGetGiftControl != null)
        {
            // Both lists are looked up under a child named "ListContainer" of their sub-panel.
            UITools.InitComponent(ref InfoList, mFamilyGetGiftControl.transform, "ListContainer");
            if (InfoList != null)
            {
                InfoList.Init();
            }
        }
        if (mFamilySendGiftControl != null)
        {
            UITools.InitComponent(ref SendInfoList, mFamilySendGiftControl.transform, "ListContainer");
        }

        if (tabBar != null)
        {
            tabBar.StateChangeEvent += TabBarChangeHandler;
        }

        if (closeButton != null)
        {
            closeButton.onClick = CloseClickHandler;
        }

        if (timeBtn != null)
        {
            timeBtn.onClick = onTimeClick;
        }

        if (senderBtn != null)
        {
            senderBtn.onClick = onSenderClick;
        }

        if (sendTypeBtn != null)
        {
            sendTypeBtn.onClick = onSendTypeClick;
        }

        if (SendAmountBtn != null)
        {
            SendAmountBtn.onClick = onSendAmountClick;
        }

        if (GiftStatusBtn != null)
        {
            GiftStatusBtn.onClick = onGiftStatusClick;
        }

        MonoSingleton<FamilyMapManager>.GetInstance().RequestGiftConfigData();

        // Members with the present-gift right request the member list here; members without it
        // request the gift list instead.
        if (Singleton<FamilyManager>.GetInstance().CheckFamilyRight(FamilyRightType.PRESENT_GIFT))
        {
            Singleton<FamilyManager>.GetInstance().RequestMemberList();
        }
        else
        {
            MonoSingleton<FamilyMapManager>.GetInstance().RequestGiftList();
        }

        bool hasGift = MonoSingleton<FamilyMapManager>.GetInstance().IsGetGift();

        isInit = true;
    }
    protected override void OnDispose()
    {
        if (InfoList != null)
        {
            InfoList.OnDispose();
        }
        

        // Cleared so OnEnable does not redraw a view before the next initialization.
        isInit = false;
    }

    void OnEnable()
    {
        familyMapManager = MonoSingleton<FamilyMapManager>.GetInstance();
        familyMapManager.FamilyGiftListChangeEvent += HandleGiftListChange;
        familyMapManager.GetGiftEvent += SetGiftTip;

        // The red-dot tip follows whether the manager reports a gift to collect, both on enable
        // and on each get-gift event.
        giftTip.SetActive(familyMapManager.IsGetGift());

        // The first enable can come before OnPreInitialize, so a redraw is only done once the
        // lists exist.
        if (isInit)
        {
            RefreshCurrentView(tabBar.currentIndex);
        }
    }

    void OnDisable()
    {
        if (familyMapManager != null)
        {
            familyMapManager.GetGiftEvent -= SetGiftTip;
            familyMapManager.FamilyGiftListChangeEvent -= HandleGiftListChange;
        }
    }

   

    void HandleGiftListChange(int value)
    {
        // Moves the tab bar to the index the manager sends with its change event.
        tabBar.currentIndex = value;
    }



    void TabBarChangeHandler()
    {
        ChangeFamilyListType(tabBar.currentIndex);
    }

    void ChangeFamilyListType(int viewType)
    {
        // Indexes other than the two tab constants leave both sub-panels as they are.
        switch (viewType)
        {
            case FamilyGiftTabTypeSend:
                if (mFamilySendGiftControl != null)
                {
                    mFamilySendGiftControl.SetActive(true);
                }
                if (mFamilyGetGiftControl != null)
                {
                    mFamilyGetGiftControl.SetActive(false);
                }
                break;
            case FamilyGiftTabTypeGet:
                if (mFamilySendGiftControl != null)
                {
                    mFamilySendGiftControl.SetActive(false);
                }
                if (mFamilyGetGiftControl != null)
                {
                    mFamilyGetGiftControl.SetActive(true);
                }
                break;
        }

        RefreshCurrentView(viewType);
    }

    void RefreshCurrentView(int viewType)
    {
        switch (viewType)
        {
            case FamilyGiftTabTypeGet: //领取红包
                // The receive tab opens sorted by the player's own claim state, reusing that sort
                // button's handler with no sender.
                onGiftStatusClick(null);

                break;
            case FamilyGiftTabTypeSend: //发送红包       
                if (SendInfoList != null)
                {
                    // The send tab is filled from the gift config list, not from the gift list.
                    SendInfoList.RefreshContent(MonoSingleton<FamilyMapManager>.GetInstance().GetGiftConfigList());
                }
                break;
        }
    }

    void CloseClickHandler(GameObject go)
    {
        // Closing only happens while the root state machine's top state is the family map state;
        // in any other state the click does nothing.
        if( (Assets.Scripts.Common.MonoSingleton<Boot>.GetInstance().RootStateMachine.TopState() as FamilyMapState) != null)
        {
            MonoSingleton<UIFamilyManager>.GetInstance().CloseControl(UIFamilyManagerViewType.Gift);
        }
    }

    void SetGiftTip()
    {
        if (giftTip != null && familyMapManager != null)
        {
            giftTip.SetActive(familyMapManager.IsGetGift());
        }
    }

    void RefreshList(ListView<CSFamilyRedPacketInfo> giftList)
    { 
        if (InfoList != null)
        {
            InfoList.RefreshContent(giftList);
        }
    }
    
    void onTimeClick(GameObject obj)
    {
        ListView<CSFamilyRedPacketInfo> giftList = MonoSingleton<FamilyMapManager>.GetInstance().GetFamilyGiftList();

        // With a null or empty list nothing is redrawn, so the view keeps its last content; the
        // other sort handlers skip the same way.
        if (giftList != null && giftList.Count > 0)
        {
            giftList.Sort(delegate(CSFamilyRedPacketInfo p1, CSFamilyRedPacketInfo p2)
            {
                // Arguments are swapped so the newest send time comes first.
                return p2.ullSendTime.CompareTo(p1.ullSendTime);
            });

            RefreshList(giftList);
        }
    }
    void onSenderClick(GameObject obj)
    {
        ListView<CSFamilyRedPacketInfo> giftList = MonoSingleton<FamilyMapManager>.GetInstance().GetFamilyGiftList();

        if (giftList != null && giftList.Count > 0)
        {
            giftList.Sort(delegate(CSFamilyRedPacketInfo p1, CSFamilyRedPacketInfo p2)
            {
                string Sender_1 = StringHelper.BytesToString(p1.szSenderName);
                string Sender_2 = StringHelper.BytesToString(p2.szSenderName);

                // Sender names are turned from bytes into strings and compared with
                // string.CompareTo, giving a culture-aware ascending order.
                return Sender_1.CompareTo(Sender_2);
            });

            RefreshList(giftList);
        }
    }
    void onSendTypeClick(GameObject obj)
    {
        ListView<CSFamilyRedPacketInfo> giftList = MonoSingleton<FamilyMapManager>.GetInstance().GetFamilyGiftList();

        if (giftList != null && giftList.Count > 0)
        {
            giftList.Sort(delegate(CSFamilyRedPacketInfo p1, CSFamilyRedPacketInfo p2)
            {
                // Ascending by packet ID, the lowest ID first.
                return p1.wRedPacketID.CompareTo(p2.wRedPacketID);
            });

            RefreshList(giftList);
        }
    }
    void onSendAmountClick(GameObject obj)
    {
        ListView<CSFamilyRedPacketInfo> giftList = MonoSingleton<FamilyMapManager>.GetInstance().GetFamilyGiftList();

        if (giftList != null && giftList.Count > 0)
        {
            giftList.Sort(delegate(CSFamilyRedPacketInfo p1, CSFamilyRedPacketInfo p2)
            {
                // Descending, so packets for the most receivers come first.
                return p2.wTargetCount.CompareTo(p1.wTargetCount);
            });

            RefreshList(giftList);
        }
    }
    void onGiftStatusClick(GameObject obj)
    {
        ListView<CSFamilyRedPacketInfo> giftList = MonoSingleton<FamilyMapManager>.GetInstance().GetFamilyGiftList();

        if (giftList != null && giftList.Count > 0)
        {
            giftList.Sort(delegate(CSFamilyRedPacketInfo p1, CSFamilyRedPacketInfo p2)
            {
                // Descending by the player's own claim state, so higher state values come first.
                return p2.bSelfGetState.CompareTo(p1.bSelfGetState);
            });

            RefreshList(giftList);
        }
    }
}
