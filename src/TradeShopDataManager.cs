using Assets.Scripts.Common;
using PkgCS;
using PkgData;

/// <summary>The trade shop table (Resources/Config/TradeShopData) and the shops' renewal times.</summary>
public class TradeShopDataManager : Singleton<TradeShopDataManager>
{
    private const string ConfPath = "Config/TradeShopData";

    private const ulong SecondsOfDay = 86400;

    private ListView<TradeShopData> mDataList = new ListView<TradeShopData>();

    public override void Init()
    {
        mDataList.AddRange(ConfTable.Load<TradeShopData>(ConfPath));
    }

    /// <summary>Every shop, in table order.</summary>
    public ListView<TradeShopData> GetTradeShopDataList()
    {
        return mDataList;
    }

    /// <summary>The row of a shop, or null.</summary>
    public TradeShopData GetTradeShopData(SHOP_TYPE_MACRO type)
    {
        for (int i = 0; i < mDataList.Count; i++)
        {
            if (mDataList[i].bShopType == (byte)type)
            {
                return mDataList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// The server local time (seconds) of the shop's next renewal after now; ulong.MaxValue when
    /// the shop is never renewed.
    /// </summary>
    public ulong GetNextRefreshTime(SHOP_TYPE_MACRO type)
    {
        TradeShopData data = GetTradeShopData(type);
        if (data == null || data.adwRefreshTime.Length == 0)
        {
            return ulong.MaxValue;
        }
        ulong now = HeartBeat.Instance.CurrentServerLocalSec;
        ulong dayStart = now - now % SecondsOfDay;
        for (int i = 0; i < data.adwRefreshTime.Length; i++)
        {
            if (dayStart + data.adwRefreshTime[i] > now)
            {
                return dayStart + data.adwRefreshTime[i];
            }
        }
        return dayStart + SecondsOfDay + data.adwRefreshTime[0];
    }

    /// <summary>
    /// The server local time (seconds) of the shop's last renewal up to now; 0 when the shop is
    /// never renewed.
    /// </summary>
    public ulong GetLastRefreshTime(SHOP_TYPE_MACRO type)
    {
        TradeShopData data = GetTradeShopData(type);
        if (data == null || data.adwRefreshTime.Length == 0)
        {
            return 0;
        }
        ulong now = HeartBeat.Instance.CurrentServerLocalSec;
        ulong dayStart = now - now % SecondsOfDay;
        for (int i = data.adwRefreshTime.Length - 1; i >= 0; i--)
        {
            if (dayStart + data.adwRefreshTime[i] <= now)
            {
                return dayStart + data.adwRefreshTime[i];
            }
        }
        ulong last = dayStart + data.adwRefreshTime[data.adwRefreshTime.Length - 1];
        return last >= SecondsOfDay ? last - SecondsOfDay : 0;
    }

    /// <summary>The time of day (seconds after midnight) of the shop's next renewal, as the screen shows it.</summary>
    public ulong GetRefreshTime(SHOP_TYPE_MACRO type)
    {
        ulong next = GetNextRefreshTime(type);
        return next == ulong.MaxValue ? 0 : next % SecondsOfDay;
    }
}
