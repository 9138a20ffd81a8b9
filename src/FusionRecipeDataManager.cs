using System.Collections.Generic;
using Assets.Scripts.Common;
using PkgData;

/// <summary>
/// The fusion recipe table (Resources/Config/FusionRecipeData), looked up by recipe quality, and
/// the recipe items of the item table.
/// </summary>
public class FusionRecipeDataManager : Singleton<FusionRecipeDataManager>
{
    private const string TablePath = "Config/FusionRecipeData";

    private ListView<FusionRecipeData> mRecipes = new ListView<FusionRecipeData>();

    public override void Init()
    {
        mRecipes.AddRange(ConfTable.Load<FusionRecipeData>(TablePath));
    }

    /// <summary>The row of a recipe quality; false when the table has none.</summary>
    public bool GetFusionRecipeData(uint quality, ref FusionRecipeData data)
    {
        for (int i = 0; i < mRecipes.Count; i++)
        {
            if (mRecipes[i].bQuality == quality)
            {
                data = mRecipes[i];
                return true;
            }
        }
        return false;
    }

    /// <summary>The recipe item of a quality (ItemType.FusionRecipe); false when there is none.</summary>
    public bool GetFusionRecipeItemData(uint quality, ref ItemPropertyConf conf)
    {
        ItemPropertyConf found = Singleton<ItemDataManager>.GetInstance().GetFusionRecipeConf(quality);
        if (found == null)
        {
            return false;
        }
        conf = found;
        return true;
    }

    /// <summary>
    /// The exchanges allowed for the recipe of a quality: with withVip and a VIP right on the row,
    /// the right's value at the player's VIP level when it gives any, otherwise the row's count.
    /// False when the table has no row for the quality (limit is left as it was).
    /// </summary>
    public bool GetRecipeExchangeTimeLimit(uint quality, ref uint limit, bool withVip)
    {
        FusionRecipeData data = null;
        if (!GetFusionRecipeData(quality, ref data))
        {
            return false;
        }
        limit = data.dwExchangeTimes;
        if (withVip && data.wVIPRightID != 0)
        {
            uint vipLimit = MonoSingleton<VipMgr>.GetInstance().GetCurVipRightValueS((PkgCS.VIP_RIGHT_TYPE)data.wVIPRightID);
            if (vipLimit > 0)
            {
                limit = vipLimit;
            }
        }
        return true;
    }

    /// <summary>The recipe items that can be exchanged, lowest quality first.</summary>
    public void GetFusionRecipesExchange(out ListView<ItemPropertyConf> list)
    {
        list = new ListView<ItemPropertyConf>();
        List<FusionRecipeData> sorted = new List<FusionRecipeData>(mRecipes);
        sorted.Sort((a, b) => a.bQuality.CompareTo(b.bQuality));
        for (int i = 0; i < sorted.Count; i++)
        {
            if (sorted[i].bCanExchange == 0)
            {
                continue;
            }
            ItemPropertyConf conf = Singleton<ItemDataManager>.GetInstance().GetFusionRecipeConf(sorted[i].bQuality);
            if (conf != null)
            {
                list.Add(conf);
            }
        }
    }
}
