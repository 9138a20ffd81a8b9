/// <summary>A guild shop's slots and when the server refreshes them next (seconds since 1970).</summary>
public class FamilyShop
{
    public ListView<FamilyShopItem> itemList = new ListView<FamilyShopItem>();
    public ulong AutoRefreshTime;
}
