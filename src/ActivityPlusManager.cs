using System.Collections.Generic;
using Assets.Scripts.Common;

/// <summary>
/// Price changes that running activities make, such as a cheaper manual refresh of a trade shop;
/// a value is base_revise_value-based (80 of 100: 20% off) and holds until its end time.
/// </summary>
public class ActivityPlusManager : MonoSingleton<ActivityPlusManager>
{
    /// <summary>The value that means "no change".</summary>
    public uint base_revise_value = 100;

    private class Revise
    {
        public uint value;
        /// <summary>Server time (seconds) the activity ends.</summary>
        public ulong endTime;
    }

    /// <summary>The refresh price change of each trade shop, by shop type.</summary>
    private Dictionary<uint, Revise> mShopFreshCostRevise = new Dictionary<uint, Revise>();

    /// <summary>Sets (value 0: clears) the refresh price change of a trade shop, as the server gave it.</summary>
    public void SetShopFreshCostRevise(uint shopType, uint value, ulong endTime)
    {
        if (value == 0 || value == base_revise_value)
        {
            mShopFreshCostRevise.Remove(shopType);
            return;
        }
        Revise revise = new Revise();
        revise.value = value;
        revise.endTime = endTime;
        mShopFreshCostRevise[shopType] = revise;
    }

    /// <summary>Whether an activity changes the refresh price of the shop now; revise is then the value.</summary>
    public bool GetShopFreshCostRevise(uint shopType, ref uint revise)
    {
        Revise entry;
        if (!mShopFreshCostRevise.TryGetValue(shopType, out entry))
        {
            return false;
        }
        if (entry.endTime != 0 && HeartBeat.Instance.CurrentServerSec >= entry.endTime)
        {
            return false;
        }
        revise = entry.value;
        return true;
    }
}
