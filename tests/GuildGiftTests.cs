/*
 * Exercises the guild gift screens against a scripted game server. Each test enters the guild map
 * through GuildShopTests.EnterGuildMap, registers canned replies for the gift config and the red
 * packet list, and switches the family view to Gift. It then taps widgets by screen path and
 * checks both the rendered text and the JSON of the requests the server recorded. Every reply is
 * registered before the tap or call that sends its request. OpenGifts serves the receive list;
 * OpenSendTab also supplies a role login, a three-member list and guild rights, so the send flow
 * and its member picker can run.
 */
using Assets.Scripts.Common;
using Xunit;

public class GuildGiftTests
{
    /// <summary>
    /// Root path of the gift tab control; row and button paths below are appended to it.
    /// </summary>
    private const string Gifts = "/UIRoot/UIFamilyGifTabControl/";

    /// <summary>
    /// One gift type, ID 3, with prices 100 and 200 and dwMinTargetCount 2. The send tests expect a
    /// cost of 300 for three targets and 200 for two, which is 100 per target.
    /// </summary>
    private static string Config(int sentToday) => "{\"stInfo\":{\"wCount\":1,\"astInfo\":[{\"dwID\":3,\"szName\":\"Lucky Packet\",\"dwIconID\":1,\"dwPriceCount\":2,\"Price\":[100,200]," +
        "\"dwGoodsCount\":1,\"astGoods\":[{\"dwType\":1,\"dwID\":2001,\"dwCount\":1}],\"dwMinTargetCount\":2,\"dwSenderMinLevel\":1,\"dwSenderMinJoinSec\":0}]}}";

    /// <summary>
    /// Two packets of gift type 3: code 51 from Bob with bSelfGetState 2, and code 52 from Carol
    /// with bSelfGetState 1. Only Carol's row shows a GetButton. Carol's send time is 100 later and
    /// her wTargetCount is 8 against Bob's 5, which the sort test relies on.
    /// </summary>
    private const string Packets = "{\"wCount\":2,\"astInfo\":[" +
        "{\"ullRedPacketCode\":51,\"wRedPacketID\":3,\"szSenderName\":\"Bob\",\"ullSendTime\":1700000000,\"ullExpireTime\":4000000000,\"wTargetCount\":5,\"bSelfGetState\":2}," +
        "{\"ullRedPacketCode\":52,\"wRedPacketID\":3,\"szSenderName\":\"Carol\",\"ullSendTime\":1700000100,\"ullExpireTime\":4000000000,\"wTargetCount\":8,\"bSelfGetState\":1}]}";

    /// <summary>
    /// Enters the guild map and opens the gift screen with the call the map makes once it is up
    /// after ReturnFamily(Gift) (a hall button carrying UIFamilyReturnMapHelper); the map itself
    /// does not finish loading on this branch (no leader model, no main screen prefab).
    /// </summary>
    private static void OpenGifts()
    {
        GuildShopTests.EnterGuildMap(1000);
        // Both replies must be in place before ChangeViewType, because opening the Gift view sends
        // the config and list requests.
        GameServer.Server.SetReply("CS_CMD_FAMILY_GIFT_DATA_REQ", GuildShopTests.Reply("CS_CMD_FAMILY_GIFT_DATA_RES", "stCSFamilyRedPacketDataRes", Config(0)));
        GameServer.Server.SetReply("CS_CMD_FAMILY_RED_PACKET_LIST_REQ", GuildShopTests.Reply("CS_CMD_FAMILY_RED_PACKET_LIST_RES", "stCSFamilyRedPacketListRes", Packets));
        MonoSingleton<UIFamilyManager>.GetInstance().ChangeViewType(UIFamilyManagerViewType.Gift);
        // Settle comes after the view change so the two replies are on screen before any test
        // reads it.
        GameHost.Settle();
    }

    /// <summary>
    /// A "#2" suffix picks the second row of that name; a path without a suffix is the first row.
    /// In the list's initial order the second row is Carol's packet 52.
    /// </summary>
    private const string Second = Gifts + "mFamilyGetGiftControl/ListContainer/FamilyGiftGetListItem#2/";

    [Fact]
    public void OpeningAClaimablePacketSendsItsCodeAndMarksItOpened()
    {
        OpenGifts();
        Assert.Contains(Second + "senderNameLabel \"Carol\"", GameHost.Screen());
        // "8 members" comes from Carol's wTargetCount of 8.
        Assert.Contains(Second + "sendAmountLabel \"8 members\"", GameHost.Screen());
        // iResult 0 means success; the reply echoes packet code 52 and gift ID 3.
        GameServer.Server.SetReply("CS_CMD_FAMILY_GET_RED_PACKET_REQ", GuildShopTests.Reply("CS_CMD_FAMILY_GET_RED_PACKET_RES", "stCSFamilyGetRedPacketRes", "{\"iResult\":0,\"ullRedPacketCode\":52,\"dwRedPacketID\":3}"));
        GameHost.Tap(Second + "GetButton");
        // The claim request carries the code of the tapped row's packet, 52.
        Assert.Contains("\"ullRedPacketCode\":52", GameServer.Server.RequestsOf("CS_CMD_FAMILY_GET_RED_PACKET_REQ")[0].Json);
        Assert.Contains(Second + "alreadyGetLabel \"Opened\"", GameHost.Screen());
        Assert.DoesNotContain(Second + "GetButton", GameHost.Screen());
        // A successful opening also enables the family reward goods panel.
        Assert.True(MonoSingleton<UIFamilyManager>.GetInstance().familyDacneRewardGoodsPanel.controlEnabled);
    }

    [Fact]
    public void AFailedOpeningSaysSoAndTheButtonStaysHidden()
    {
        OpenGifts();
        // A nonzero iResult, 5 here, takes the failure path.
        GameServer.Server.SetReply("CS_CMD_FAMILY_GET_RED_PACKET_REQ", GuildShopTests.Reply("CS_CMD_FAMILY_GET_RED_PACKET_RES", "stCSFamilyGetRedPacketRes", "{\"iResult\":5,\"ullRedPacketCode\":52,\"dwRedPacketID\":3}"));
        GameHost.Tap(Second + "GetButton");
        Assert.Contains("tipsLabel \"The gift could not be opened.\"", GameHost.Screen());
        // Once tapped, the button stays hidden even though the opening failed.
        Assert.DoesNotContain(Second + "GetButton", GameHost.Screen());
    }

    [Fact]
    public void TheReceivedPacketsSortBySenderAndByNewestFirst()
    {
        OpenGifts();
        // Sorting by sender puts Bob (code 51) first.
        GameHost.Tap(Gifts + "senderBtn");
        Assert.Contains(Gifts + "mFamilyGetGiftControl/ListContainer/FamilyGiftGetListItem/senderNameLabel \"Bob\"", GameHost.Screen());
        // Sorting by time puts Carol first, since her send time 1700000100 is the later one.
        GameHost.Tap(Gifts + "timeBtn");
        Assert.Contains(Gifts + "mFamilyGetGiftControl/ListContainer/FamilyGiftGetListItem/senderNameLabel \"Carol\"", GameHost.Screen());
        GameHost.Tap(Gifts + "SendAmountBtn");
        // Sorting by amount puts the packet with 8 targets ahead of the one with 5.
        Assert.Contains(Gifts + "mFamilyGetGiftControl/ListContainer/FamilyGiftGetListItem/sendAmountLabel \"8 members\"", GameHost.Screen());
    }

    private const string Picker = "/UIRoot/UIFamilyGiftSelectMemberControl/";

    /// <summary>
    /// Opens the gifts as OpenGifts does, Alice (role 42, level 12, 500 diamonds) being in the
    /// guild with Bob and Carol, with or without the right to send red packets, and shows the send tab.
    /// </summary>
    private static void OpenSendTab(bool maySend)
    {
        // This delegate runs after EnterGuildMap registers its own login and brief-info replies,
        // so these replies are set later for the same commands. The login reply makes Alice role
        // 42 with level 12 and 500 diamonds.
        GuildShopTests.EnterGuildMap(1000, delegate
        {
            GameServer.Server.SetReply("CSCMDC106", GuildShopTests.Reply("CSCMDC107", "stCSPlayerRoleLoginRes",
                "{\"bHasPassNewBieDongeoun\":1,\"stRoleInfo\":{\"astInfo\":[{\"ullRoleID\":42,\"dwLevel\":12,\"dwDiamond\":500}]}}"));
            GameServer.Server.SetReply("CS_CMD_FAMILY_MEMBER_LIST_REQ", GuildShopTests.Reply("CS_CMD_FAMILY_MEMBER_LIST_RES", "stCSFamilyMemberListRes",
                "{\"astMember\":[{\"ullRoleID\":42,\"szRoleName\":\"Alice\",\"dwLevel\":12,\"bPosition\":1,\"dwJoinTime\":1}," +
                "{\"ullRoleID\":77,\"szRoleName\":\"Bob\",\"dwLevel\":30,\"bPosition\":4,\"dwJoinTime\":1},{\"ullRoleID\":78,\"szRoleName\":\"Carol\",\"dwLevel\":25,\"bPosition\":4,\"dwJoinTime\":1}]}"));
            // With maySend, dwRights has only the FAMILY_RIGHT_SEND_RED_PACKET bit set; otherwise
            // it is 0.
            GameServer.Server.SetReply("CS_CMD_FAMILY_BRIEF_INFO_REQ", GuildShopTests.Reply("CS_CMD_FAMILY_BRIEF_INFO_RES", "stCSFamilyBriefInfoRes",
                "{\"ullFamilyGUID\":7,\"dwLevel\":2,\"iMoney\":1000,\"dwCurMemberNum\":3,\"dwRights\":" + (maySend ? 1u << (int)FamilyRightType.FAMILY_RIGHT_SEND_RED_PACKET : 0u) + "}"));
        });
        // The member list is requested after the map is entered, so the picker knows all three
        // members, with IDs 42, 77 and 78.
        Singleton<FamilyManager>.GetInstance().RequestMemberList();
        GameServer.Server.SetReply("CS_CMD_FAMILY_GIFT_DATA_REQ", GuildShopTests.Reply("CS_CMD_FAMILY_GIFT_DATA_RES", "stCSFamilyRedPacketDataRes", Config(0)));
        GameServer.Server.SetReply("CS_CMD_FAMILY_RED_PACKET_LIST_REQ", GuildShopTests.Reply("CS_CMD_FAMILY_RED_PACKET_LIST_RES", "stCSFamilyRedPacketListRes", Packets));
        MonoSingleton<UIFamilyManager>.GetInstance().ChangeViewType(UIFamilyManagerViewType.Gift);
        GameHost.Settle();
        // list[0] of the tab bar is the send tab, which is not the tab shown first.
        GameHost.Tap(Gifts + "tabBar/list[0]");
    }

    [Fact]
    public void SendingAPacketToEveryMemberSendsThePriceForEachAndTheMembers()
    {
        OpenSendTab(true);
        GameHost.Tap(Gifts + "mFamilySendGiftControl/ListContainer/FamilyGiftSendListItem/sendBtn");
        // The range panel defaults to every member and names the gift from the config's szName.
        Assert.Contains(Picker + "mFamilyGiftRangePanel/allTitle \"Send \"Lucky Packet\" to every member\"", GameHost.Screen());
        GameHost.Tap(Picker + "mFamilyGiftRangePanel/confirmBtn");
        Assert.Contains(Picker + "mFamilyGiftComfirmPanel/titleLabel \"Send \"Lucky Packet\"?\"", GameHost.Screen());
        GameServer.Server.SetReply("CS_CMD_FAMILY_SEND_RED_PACKET_REQ", GuildShopTests.Reply("CS_CMD_FAMILY_SEND_RED_PACKET_RES", "stCSFamilySendRedPacketRes", "{\"iResult\":0,\"wRedPacketID\":3}"));
        GameHost.Tap(Picker + "mFamilyGiftComfirmPanel/NextBtn");
        string sent = GameServer.Server.RequestsOf("CS_CMD_FAMILY_SEND_RED_PACKET_REQ")[0].Json;
        // All three members are targets, Alice included, so wTargetCount is 3 and the cost is 3 ×
        // 100 = 300, with bIsAllTarget 1.
        Assert.Contains("\"wRedPacketID\":3,\"dwDiamondCost\":300,\"bIsAllTarget\":1,\"wTargetCount\":3", sent);
        // The target IDs are sent in member-list order.
        Assert.Contains("42,77,78", sent);
        Assert.Contains("tipsLabel \"You sent \"Lucky Packet\" to your guild.\"", GameHost.Screen());
        // After a successful send the whole picker closes.
        Assert.DoesNotContain(Picker, GameHost.Screen());
    }

    private const string Members = Picker + "mFamilyGiftMembersPanel/";

    [Fact]
    public void SendingToChosenMembersNeedsEnoughOfThemAndSendsTheirIds()
    {
        OpenSendTab(true);
        GameHost.Tap(Gifts + "mFamilySendGiftControl/ListContainer/FamilyGiftSendListItem/sendBtn");
        // toggleOnlySelect switches the range from every member to chosen members, which opens the
        // members panel on confirm.
        GameHost.Tap(Picker + "mFamilyGiftRangePanel/toggleOnlySelect");
        GameHost.Tap(Picker + "mFamilyGiftRangePanel/confirmBtn");
        GameHost.Tap(Members + "memberList/FamilyGiftMemberListItem#2/selectBtn");
        GameHost.Tap(Members + "confirmBtn");
        // With one member chosen, the count is below the config's dwMinTargetCount of 2, so the
        // send is refused with a message box.
        Assert.Contains("/UICommonManager/UIMessageBoxControl/content \"Choose more members.\"", GameHost.Screen());
        GameHost.Tap("/UICommonManager/UIMessageBoxControl/confirmButton");
        GameHost.Tap(Members + "memberList/FamilyGiftMemberListItem#3/selectBtn");
        // After the second pick the counter reads 2/2.
        Assert.Contains(Members + "memberNumbLbl \"2/2\"", GameHost.Screen());
        GameHost.Tap(Members + "confirmBtn");
        GameServer.Server.SetReply("CS_CMD_FAMILY_SEND_RED_PACKET_REQ", GuildShopTests.Reply("CS_CMD_FAMILY_SEND_RED_PACKET_RES", "stCSFamilySendRedPacketRes", "{\"iResult\":0,\"wRedPacketID\":3}"));
        GameHost.Tap(Picker + "mFamilyGiftComfirmPanel/NextBtn");
        string sent = GameServer.Server.RequestsOf("CS_CMD_FAMILY_SEND_RED_PACKET_REQ")[0].Json;
        // Two chosen targets cost 2 × 100 = 200, with bIsAllTarget 0.
        Assert.Contains("\"dwDiamondCost\":200,\"bIsAllTarget\":0,\"wTargetCount\":2", sent);
    }

    [Fact]
    public void SendingWithoutTheRightSaysSo()
    {
        OpenSendTab(false);
        GameHost.Tap(Gifts + "mFamilySendGiftControl/ListContainer/FamilyGiftSendListItem/sendBtn");
        // Without the send right, the send button gives a tip and the picker never opens.
        Assert.Contains("tipsLabel \"You may not send guild gifts.\"", GameHost.Screen());
        Assert.DoesNotContain(Picker, GameHost.Screen());
    }

}
