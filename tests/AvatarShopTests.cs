/*
 * Drives the avatar shop end to end through the running client. OpenShop signs in, logs in Alice
 * with a chosen diamond count, registers canned server replies for purchase and outfit save, and
 * opens the shop. Every test calls OpenShop first, so each one starts from the launch screen. Each
 * test then taps screen paths and reads GameHost.Screen() for lines of the form path "label". It
 * checks the requests the fake server recorded, or the leader's avatar data read back through
 * LeaderHair.
 */
using Assets.Scripts.Common;
using PkgCS;
using UnityEngine;
using Xunit;

/// <summary>
/// The avatar shop: its hair tab lists the owned "Short crop", then "Long braid" (120
/// diamonds, +120 Max HP +15 Attack), "Crown braid" (level 30) and "Silver plait" (300 diamonds).
/// </summary>
public class AvatarShopTests
{
    private const string Shop = "/UIRoot/UIHallAvatarShopControl/";
    private const string Panel = Shop + "UIAvatarShopPanel(Clone)/";
    /// <summary>
    /// With no suffix this is the first hair entry, the owned Short crop; #2 to #4 pick the later
    /// entries in the order the class summary lists them.
    /// </summary>
    private const string Item = Panel + "colorContent/normalList/UIAvtShopItem";
    private const string Cart = "/UIRoot/UIAvatarShoppingCart/";
    /// <summary>
    /// This is the third duration toggle of the cart's first item; tapping it changes the chosen
    /// duration.
    /// </summary>
    private const string Forever = Cart + "mList/UIAvatarShopCartBuyItem/mBuyTypeList/AvatarBuyItemType#3/toggleSelect";
    private const string Box = "/UICommonManager/UIMessageBoxControl/";
    /// <summary>
    /// The trailing space lets a quoted tip text be appended, so the result matches a screen line
    /// of the form path "text".
    /// </summary>
    private const string Tip = "/UICommonManager/UIBubbleLoopTipsControl/tipsLabel ";

    /// <summary>From the start into the avatar shop, with Alice (level 12) holding that many diamonds.</summary>
    private static void OpenShop(int diamonds)
    {
        // The login reply is built per call so that dwDiamond carries the argument, 200 in every
        // test here.
        GameHost.Start(GameHost.OneServer);
        GameHost.SignIn();
        GameServer.Server.SetReply("CSCMDC104", GameHost.OneRole);
        GameHost.Tap("/UIRoot/UILoginSvrControl/enterGameBtn");
        GameServer.Server.SetReply("CSCMDC106", "{\"stHead\":{\"dwCmd\":\"CSCMDC107\"},\"stBody\":{\"stCSPlayerRoleLoginRes\":{\"bHasPassNewBieDongeoun\":1," +
            "\"stRoleInfo\":{\"astInfo\":[{\"ullRoleID\":42,\"dwLevel\":12,\"dwMoney\":5000,\"dwDiamond\":" + diamonds + "}]}}}}");
        GameHost.Tap("/UIRoot/ChooseRoleControl/confirmButton");
        // The purchase reply always reports 80 diamonds left, which matches 200 minus Long braid's
        // 120. The refused-purchase test overrides it with a later SetReply for the same command.
        GameServer.Server.SetReply("CSCMDID_ROLE_PUR_AVAT_REQ", "{\"stHead\":{\"dwCmd\":\"CSCMDID_ROLE_PUR_AVAT_RES\"},\"stBody\":{\"stCSRolePurchaseAvatarRes\":{\"iResult\":0,\"iDiamond\":80}}}");
        GameServer.Server.SetReply("CSCMDID_ROLE_MODIFY_AVAT_REQ", "{\"stHead\":{\"dwCmd\":\"CSCMDID_ROLE_MODIFY_AVAT_RES\"},\"stBody\":{\"stCSRoleTakeOnAvatarRes\":{\"iResult\":0}}}");
        GameHost.Tap("/UIRoot/UIHallMainControl/avatarShopButton");
    }

    /// <summary>Lets the tip shown now pass, so the next one shows.</summary>
    private static void PassTip()
    {
        Engine.Run(2f);
        GameHost.Settle();
    }

    private static int LeaderHair()
    {
        // Reads the hair slot of the leader's current avatar config. Tests compare it before and
        // after a tap to tell whether a try-on reached the leader; for example, it reads 4 after
        // trying on Long braid.
        return Deploy.DeployModifer.Instance.GetLeaderAvatar().GetConfig()[(int)AvatarPartType.AVATARPARTTYPE_HAIR].partID;
    }

    [Fact]
    public void AnItemAndAColourAreTriedOnWithTheBonusAndTheTabsSwitchLists()
    {
        OpenShop(200);
        string screen = GameHost.Screen();
        // Before any tap, the list shows the unowned entries with their names and prices, Silver
        // plait at 300.
        Assert.Contains(Item + "#2/unownState/desc \"Long braid\"", screen);
        Assert.Contains(Item + "#4/unownState/costLabel \"300\"", screen);

        GameHost.Tap(Item + "#2");
        // Tapping an unowned item tries it on: the leader's hair part becomes 4, and the bonus
        // rows list Long braid's Max HP and Attack.
        Assert.Equal(4, LeaderHair());
        screen = GameHost.Screen();
        Assert.Contains(Panel + "m_propertyAddList/ActorPropSingleAddItem/title \"Max HP\"", screen);
        Assert.Contains(Panel + "m_propertyAddList/ActorPropSingleAddItem#2/value \"15\"", screen);

        // The third swatch sets colorIdx 2 on the hair part, so a colour applies to the tried-on
        // item.
        GameHost.Tap(Panel + "colorContent/colorList/UIChooseRoleCustomListColorlItem#3");
        Assert.Equal(2, Deploy.DeployModifer.Instance.GetLeaderAvatar().GetConfig()[(int)AvatarPartType.AVATARPARTTYPE_HAIR].colorIdx);

        // The second tab replaces the hair list with the brows list rather than adding to it.
        GameHost.Tap(Panel + "tabBar/UIChooseRoleCustomTabBarItem#2");
        screen = GameHost.Screen();
        Assert.Contains(Item + "/unownState/desc \"Arched brows\"", screen);
        Assert.DoesNotContain("\"Long braid\"", screen);
    }

    [Fact]
    public void AnItemAboveTheLeadersLevelIsNotTriedOnAndDisablesBuying()
    {
        OpenShop(200);
        int hair = LeaderHair();
        // Crown braid needs level 30, while OpenShop's login makes Alice level 12. The tap
        // therefore only shows the level tip, disables single buy and leaves the hair part as it
        // was read before.
        GameHost.Tap(Item + "#3");
        Assert.Contains(Tip + "\"This item can be bought from level 30.\"", GameHost.Screen());
        Assert.False(Singleton<UIHallManagerRegister>.GetInstance().avtShopControl.avtShopPanel.singleBuyButton.GetComponent<UIBaseButton>().ButtonEnable());
        Assert.Equal(hair, LeaderHair());
    }

    [Fact]
    public void TheTotalBonusShowsTheTryOnsStatsOrSaysThereIsNone()
    {
        OpenShop(200);
        // With nothing tried on, the total-bonus button shows only a tip; after Long braid is
        // tried on, it opens the total view with Max HP at 120.
        GameHost.Tap(Panel + "m_AddDetailCheckListen");
        Assert.Contains(Tip + "\"These costumes give no stat bonus.\"", GameHost.Screen());

        GameHost.Tap(Item + "#2");
        GameHost.Tap(Panel + "m_AddDetailCheckListen");
        string screen = GameHost.Screen();
        Assert.Contains("/UIRoot/UIAvatarTotalAddpro/mHaveList/AvatarTotalPropItem/mLabelPropName \"Max HP\"", screen);
        Assert.Contains("/UIRoot/UIAvatarTotalAddpro/mHaveList/AvatarTotalPropItem/mLabelPostProp \"120\"", screen);
    }

    [Fact]
    public void BuyingAnItemForGoodSendsThePurchaseTakesTheDiamondsAndSavesTheOutfit()
    {
        OpenShop(200);
        GameHost.Tap(Item + "#2");
        // The purchase passes through three steps: single buy opens the cart priced at 120, the
        // cart's buy button asks for confirmation, and the box's confirm sends the request.
        GameHost.Tap(Panel + "singleBuyButton");
        Assert.Contains(Cart + "needPayDiamondLabel \"120\"", GameHost.Screen());
        GameHost.Tap(Cart + "BuyAvatarEvent");
        Assert.Contains(Box + "content \"Spend 120 diamonds?\"", GameHost.Screen());
        GameHost.Tap(Box + "confirmButton");

        // Long braid is item 12, and with no duration tapped the request carries the forever type.
        // The diamonds then come from the reply's iDiamond of 80, and the item is marked owned.
        string buy = GameServer.Server.RequestsOf("CSCMDID_ROLE_PUR_AVAT_REQ")[0].Json;
        Assert.Contains("\"iID\":12", buy);
        Assert.Contains("\"dwTimeType\":" + (uint)AVATARBUYTYPE.AVATARBUYTYPE_FOREVER, buy);
        Assert.Equal(80, MonoSingleton<LeaderCharacterManager>.GetInstance().mDiamond);
        Assert.True(Singleton<AvatarDataManager>.GetInstance().GetAvatarItemDataByID(12).own);
        Assert.Contains(Tip + "\"Purchase successful.\"", GameHost.Screen());
        // Exactly one save request follows the purchase, so the bought look is stored as well.
        Assert.Single(GameServer.Server.RequestsOf("CSCMDID_ROLE_MODIFY_AVAT_REQ"));
    }

    [Fact]
    public void ARefusedPurchaseKeepsTheDiamondsAndTheItemUnowned()
    {
        OpenShop(200);
        // A nonzero iResult shows the localized DungeonDeny text and leaves diamonds at 200, the
        // item unowned and no save sent.
        GameServer.Server.SetReply("CSCMDID_ROLE_PUR_AVAT_REQ", "{\"stHead\":{\"dwCmd\":\"CSCMDID_ROLE_PUR_AVAT_RES\"},\"stBody\":{\"stCSRolePurchaseAvatarRes\":{\"iResult\":10900}}}");
        GameHost.Tap(Item + "#2");
        GameHost.Tap(Panel + "singleBuyButton");
        GameHost.Tap(Cart + "BuyAvatarEvent");
        GameHost.Tap(Box + "confirmButton");
        Assert.Contains(Box + "content \"" + Localization.instance.Get("DungeonDeny") + "\"", GameHost.Screen());
        Assert.Equal(200, MonoSingleton<LeaderCharacterManager>.GetInstance().mDiamond);
        Assert.False(Singleton<AvatarDataManager>.GetInstance().GetAvatarItemDataByID(12).own);
        Assert.Empty(GameServer.Server.RequestsOf("CSCMDID_ROLE_MODIFY_AVAT_REQ"));
    }

    [Fact]
    public void AnEmptyCartOrTooFewDiamondsBuysNothing()
    {
        OpenShop(200);
        // Silver plait costs 300 against 200 diamonds. The forever duration starts selected, so
        // this first tap clears it and buying stops at the duration tip.
        GameHost.Tap(Item + "#4");
        GameHost.Tap(Panel + "singleBuyButton");
        GameHost.Tap(Forever);
        GameHost.Tap(Cart + "BuyAvatarEvent");
        Assert.Contains(Tip + "\"Choose how long to buy the items for first.\"", GameHost.Screen());
        PassTip();

        // Tapping Forever again reselects it; the confirm box then ends in the diamond tip, and no
        // purchase request is ever sent.
        GameHost.Tap(Forever);
        GameHost.Tap(Cart + "BuyAvatarEvent");
        GameHost.Tap(Box + "confirmButton");
        Assert.Contains(Tip + "\"Not enough diamonds.\"", GameHost.Screen());
        Assert.Empty(GameServer.Server.RequestsOf("CSCMDID_ROLE_PUR_AVAT_REQ"));
    }

    [Fact]
    public void SavingAnOwnedLookSendsItAndGoesBackToTheHall()
    {
        OpenShop(200);
        // Short crop is owned, so confirm saves directly. The save request's BodyInfo starts with
        // its part 11, and the shop returns to the hall, where the shop button is tappable again.
        GameHost.Tap(Item);
        GameHost.Tap(Panel + "confirmButton");
        Assert.Contains("\"BodyInfo\":[11,", GameServer.Server.RequestsOf("CSCMDID_ROLE_MODIFY_AVAT_REQ")[0].Json);
        string screen = GameHost.Screen();
        Assert.Contains(Tip + "\"Outfit saved.\"", screen);
        Assert.Contains("/UIRoot/UIHallMainControl/avatarShopButton [tap]", screen);
    }

    [Fact]
    public void ConfirmingAPreviewWithUnownedItemsPutsThemInTheCart()
    {
        // With an unowned item tried on, confirm opens the cart at Long braid's 120 instead of
        // saving.
        OpenShop(200);
        GameHost.Tap(Item + "#2");
        GameHost.Tap(Panel + "confirmButton");
        Assert.Contains(Cart + "needPayDiamondLabel \"120\"", GameHost.Screen());
        Assert.Empty(GameServer.Server.RequestsOf("CSCMDID_ROLE_MODIFY_AVAT_REQ"));
    }

    [Fact]
    public void LeavingWithAnUnsavedLookAsksFirst()
    {
        OpenShop(200);
        // The hair part is read before the try-on so that the test can check that leaving without
        // saving puts it back.
        int hair = LeaderHair();
        GameHost.Tap(Item + "#2");
        GameHost.Tap(Shop + "closeButton");
        Assert.Contains(Box + "content \"Your outfit is not saved. Leave anyway?\"", GameHost.Screen());
        // Cancel keeps the shop open; a second close followed by confirm leaves for the hall with
        // nothing saved.
        GameHost.Tap(Box + "cancelButton");
        Assert.Contains(Shop + "closeButton", GameHost.Screen());

        GameHost.Tap(Shop + "closeButton");
        GameHost.Tap(Box + "confirmButton");
        Assert.Contains("/UIRoot/UIHallMainControl/avatarShopButton [tap]", GameHost.Screen());
        Assert.Equal(hair, LeaderHair());
        Assert.Empty(GameServer.Server.RequestsOf("CSCMDID_ROLE_MODIFY_AVAT_REQ"));
    }
}
