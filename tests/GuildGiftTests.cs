using Assets.Scripts.Common;
using Xunit;

public class GuildGiftTests
{
    private const string Gifts = "/UIRoot/UIFamilyGifTabControl/";

    private static string Config(int sentToday) => "{\"stInfo\":{\"wCount\":1,\"astInfo\":[{\"dwID\":3,\"szName\":\"Lucky Packet\",\"dwIconID\":1,\"dwPriceCount\":2,\"Price\":[100,200]," +
        "\"dwGoodsCount\":1,\"astGoods\":[{\"dwType\":1,\"dwID\":2001,\"dwCount\":1}],\"dwMinTargetCount\":2,\"dwSenderMinLevel\":1,\"dwSenderMinJoinSec\":0}]}}";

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
        GameServer.Server.SetReply("CS_CMD_FAMILY_GIFT_DATA_REQ", GuildShopTests.Reply("CS_CMD_FAMILY_GIFT_DATA_RES", "stCSFamilyRedPacketDataRes", Config(0)));
        GameServer.Server.SetReply("CS_CMD_FAMILY_RED_PACKET_LIST_REQ", GuildShopTests.Reply("CS_CMD_FAMILY_RED_PACKET_LIST_RES", "stCSFamilyRedPacketListRes", Packets));
        MonoSingleton<UIFamilyManager>.GetInstance().ChangeViewType(UIFamilyManagerViewType.Gift);
        GameHost.Settle();
    }

    private const string Second = Gifts + "mFamilyGetGiftControl/ListContainer/FamilyGiftGetListItem#2/";

    [Fact]
    public void OpeningAClaimablePacketSendsItsCodeAndMarksItOpened()
    {
        OpenGifts();
        Assert.Contains(Second + "senderNameLabel \"Carol\"", GameHost.Screen());
        Assert.Contains(Second + "sendAmountLabel \"8 members\"", GameHost.Screen());
        GameServer.Server.SetReply("CS_CMD_FAMILY_GET_RED_PACKET_REQ", GuildShopTests.Reply("CS_CMD_FAMILY_GET_RED_PACKET_RES", "stCSFamilyGetRedPacketRes", "{\"iResult\":0,\"ullRedPacketCode\":52,\"dwRedPacketID\":3}"));
        GameHost.Tap(Second + "GetButton");
        Assert.Contains("\"ullRedPacketCode\":52", GameServer.Server.RequestsOf("CS_CMD_FAMILY_GET_RED_PACKET_REQ")[0].Json);
        Assert.Contains(Second + "alreadyGetLabel \"Opened\"", GameHost.Screen());
        Assert.DoesNotContain(Second + "GetButton", GameHost.Screen());
        Assert.True(MonoSingleton<UIFamilyManager>.GetInstance().familyDacneRewardGoodsPanel.controlEnabled);
    }

    [Fact]
    public void AFailedOpeningSaysSoAndTheButtonStaysHidden()
    {
        OpenGifts();
        GameServer.Server.SetReply("CS_CMD_FAMILY_GET_RED_PACKET_REQ", GuildShopTests.Reply("CS_CMD_FAMILY_GET_RED_PACKET_RES", "stCSFamilyGetRedPacketRes", "{\"iResult\":5,\"ullRedPacketCode\":52,\"dwRedPacketID\":3}"));
        GameHost.Tap(Second + "GetButton");
        Assert.Contains("tipsLabel \"The gift could not be opened.\"", GameHost.Screen());
        Assert.DoesNotContain(Second + "GetButton", GameHost.Screen());
    }

    [Fact]
    public void TheReceivedPacketsSortBySenderAndByNewestFirst()
    {
        OpenGifts();
        GameHost.Tap(Gifts + "senderBtn");
        Assert.Contains(Gifts + "mFamilyGetGiftControl/ListContainer/FamilyGiftGetListItem/senderNameLabel \"Bob\"", GameHost.Screen());
        GameHost.Tap(Gifts + "timeBtn");
        Assert.Contains(Gifts + "mFamilyGetGiftControl/ListContainer/FamilyGiftGetListItem/senderNameLabel \"Carol\"", GameHost.Screen());
        GameHost.Tap(Gifts + "SendAmountBtn");
        Assert.Contains(Gifts + "mFamilyGetGiftControl/ListContainer/FamilyGiftGetListItem/sendAmountLabel \"8 members\"", GameHost.Screen());
    }
}
