using System.Collections.Generic;
using Assets.Scripts.Common;
using PkgData;

/// <summary>The item table (Resources/Config/ItemPropertyConf), looked up by item id.</summary>
public class ItemDataManager : Singleton<ItemDataManager>
{
    private const string TablePath = "Config/ItemPropertyConf";

    private DictionaryView<uint, ItemPropertyConf> mItems = new DictionaryView<uint, ItemPropertyConf>();

    public override void Init()
    {
        List<ItemPropertyConf> rows = ConfTable.Load<ItemPropertyConf>(TablePath);
        for (int i = 0; i < rows.Count; i++)
        {
            mItems[rows[i].wID] = rows[i];
        }
    }

    /// <summary>The row of an item, or null when the table has no such id.</summary>
    public ItemPropertyConf GetItemData(uint id)
    {
        ItemPropertyConf conf;
        return mItems.TryGetValue(id, out conf) ? conf : null;
    }

    /// <summary>The fusion recipe item of a quality (the recipe exchanges of that quality cost), or null.</summary>
    public ItemPropertyConf GetFusionRecipeConf(uint quality)
    {
        foreach (ItemPropertyConf conf in mItems.Values)
        {
            if (conf.wType == (ushort)ItemType.FusionRecipe && conf.bQuality == quality)
            {
                return conf;
            }
        }
        return null;
    }
}
