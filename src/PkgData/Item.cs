namespace PkgData
{
    /// <summary>Kind of an item (ItemPropertyConf.wType).</summary>
    public enum ItemType
    {
        /// <summary>A fragment; enough of them forge an equipment (EquipDetailConf.iPieceId).</summary>
        EQUIP_PIECE = 1,
        /// <summary>A hero fragment.</summary>
        IT_CHAR_PIECE = 2,
        /// <summary>A chest opened with CSCMD_OPEN_TREASURE_CHEST_REQ.</summary>
        TREASURE_CHEST = 3,
        SPIRITITEM_LIMITEDTIME = 4,
        LEADER_USE_EXPITEM = 5,
        ADDTIMES_ITEM = 6,
        EXPBOOK = 7,
        FusionMaterial = 8,
        FusionRecipe = 9,
        ITEM_TYPE_FAMILY_CONTRIBUTION = 10,
        ITEM_TYPE_FRAGMENT = 11,
        ITEM_TYPE_FASHION_PIECE = 12,
        HAIROIL = 13,
        SKIN_COLOR = 14
    }

    /// <summary>One row of the item table (Resources/Config/ItemPropertyConf.txt).</summary>
    public class ItemPropertyConf
    {
        public ushort wID;
        public byte[] szName;
        public byte[] szDesc;
        public byte[] szIcon;
        /// <summary>The ItemType, as a number.</summary>
        public ushort wType;
        public byte bQuality;
        /// <summary>Lowest leader level that may use the item (0: no limit).</summary>
        public ushort wUseLvLowLimit;
        /// <summary>Profession that may use the item (0: any).</summary>
        public byte bUseProfessionLimit;
        /// <summary>Lowest leader quality that may use the item (0: no limit).</summary>
        public byte bUseQualityLimit;
        /// <summary>Parameters of the use effect; their meaning depends on the item type.</summary>
        public int[] UseEffectParam;
        public int iSalePrice;
        public int iCanSell;
        public int iCanSellAuto;
        public byte bCanDungeonDrop;
        /// <summary>Fusion points one piece gives when melted.</summary>
        public uint dwFusionPointAdd;
        /// <summary>Fusion points needed to exchange for this item.</summary>
        public uint dwFusionPointCost;
        /// <summary>Recipes (of the item's quality) needed to exchange for this item.</summary>
        public uint dwFusionRecipeCost;
        /// <summary>Diamonds that stand in for one missing piece.</summary>
        public uint dwDiamondCost;
    }

    /// <summary>What decomposing an equipment gives: goods of a type (PkgCS.GoodsType), id and count.</summary>
    public class EquipDecomposeGet
    {
        public uint dwType;
        public uint dwID;
        public uint dwNum;
    }

    /// <summary>One row of the equipment table (Resources/Config/EquipDetailConf.txt).</summary>
    public class EquipDetailConf
    {
        public ushort wID;
        public byte[] szName;
        public byte[] szDesc;
        public byte[] szIcon;
        public byte bQuality;
        /// <summary>Slot of the equipment (Equipment.EquipmentType, as a number).</summary>
        public int iPosition;
        /// <summary>Leader level needed to wear it.</summary>
        public ushort wLimitLv;
        public ushort wMaxStrengthenLv;
        /// <summary>Item id of the fragment that forges it, and how many are needed.</summary>
        public int iPieceId;
        public int iPieceNum;
        /// <summary>Main properties: ids (Equipment.GetProTypeByDataId), values, gain per strengthen level.</summary>
        public uint[] MainProp;
        public uint[] MainPropEffect;
        public uint[] MainPropGrow;
        /// <summary>Secondary properties: ids and values.</summary>
        public uint[] SlaveProp;
        public uint[] SlavePropEffect;
        public int iCanBeDecompose;
        public int iDcomposeBaseMoney;
        public EquipDecomposeGet[] astDecompose;
        public uint dwFusionPointAdd;
        public uint dwDiamondCost;
    }
}

namespace PkgData
{
    /// <summary>One row of the strengthen cost table (Resources/Config/EquipStrengthenConf.txt): gold to raise an equipment of a quality from a level to the next.</summary>
    public class EquipStrengthenConf
    {
        public byte bQuality;
        public ushort wLevel;
        public uint dwMoney;
    }
}
