using Assets.Scripts.Common;
using PkgData;

/// <summary>An equipment piece with its row of the equipment table, strengthen level and properties.</summary>
public class Equipment : BaseShopGoods
{
    /// <summary>Slot of an equipment; the smithy tabs use one bit per slot (1 &lt;&lt; type).</summary>
    public enum EquipmentType
    {
        EQUIP_POSITION_WEAPON = 0,
        EQUIP_POSITION_ARMOR = 1,
        EQUIP_POSITION_NACKLACE = 2
    }

    /// <summary>A character's equipment slot, by its index in Character.EquipmentList.</summary>
    public enum EquipPosition
    {
        EQUIP_POSITION_WEAPON = 0,
        EQUIP_POSITION_ARMOR = 1,
        EQUIP_POSITION_NACKLACE = 2
    }

    /// <summary>Every slot, in tab order.</summary>
    public static readonly EquipmentType[] EquipmentTypeList = new EquipmentType[]
    {
        EquipmentType.EQUIP_POSITION_WEAPON,
        EquipmentType.EQUIP_POSITION_ARMOR,
        EquipmentType.EQUIP_POSITION_NACKLACE
    };

    /// <summary>The equipment's row of the equipment table; null when the table has no such id.</summary>
    public EquipDetailConf data;

    /// <summary>Unique id of this owned piece (0 for one that is only shown).</summary>
    public ulong code;

    public EquipmentType equipmentType;
    public uint quality;
    public uint strengthenLv;
    public uint maxStrengthenLv;

    /// <summary>Leader level needed to wear it.</summary>
    public uint limitLv;

    /// <summary>Fragment item that forges it, and how many are needed.</summary>
    public int pieceId;
    public int pieceNum;

    public Equipment(uint id) : this(id, 1u)
    {
    }

    public Equipment(uint id, uint num)
    {
        this.goodsType = GoodsType.EQUIPMENT;
        this.id = id;
        this.num = num;
        this.data = Singleton<EquipmentDataManager>.GetInstance().GetData(id);
        if (this.data != null)
        {
            this.name = StringHelper.BytesToString(this.data.szName);
            this.icon = StringHelper.BytesToString(this.data.szIcon);
            this.equipmentType = (EquipmentType)this.data.iPosition;
            this.quality = this.data.bQuality;
            this.maxStrengthenLv = this.data.wMaxStrengthenLv;
            this.limitLv = this.data.wLimitLv;
            this.pieceId = this.data.iPieceId;
            this.pieceNum = this.data.iPieceNum;
        }
    }

    public override uint GetQuality()
    {
        return this.quality;
    }

    public override string GetDesc()
    {
        return this.data != null ? StringHelper.BytesToString(this.data.szDesc) : string.Empty;
    }

    public override uint GetFusionPointAdd()
    {
        return this.data != null ? this.data.dwFusionPointAdd : 0u;
    }

    /// <summary>Diamonds that stand in for one missing piece.</summary>
    public uint GetDiamondCost()
    {
        return this.data != null ? this.data.dwDiamondCost : 0u;
    }

    /// <summary>
    /// Value of one property: each main property of that type gives its value plus its gain per
    /// strengthen level times the strengthen level; each secondary property of that type its value.
    /// </summary>
    public float GetPro(BattleEnum.FightProType type)
    {
        float value = 0f;
        if (this.data == null)
        {
            return value;
        }
        if (this.data.MainProp != null)
        {
            for (int i = 0; i < this.data.MainProp.Length; i++)
            {
                if (GetProTypeByDataId(this.data.MainProp[i]) != type)
                {
                    continue;
                }
                if (this.data.MainPropEffect != null && i < this.data.MainPropEffect.Length)
                {
                    value += this.data.MainPropEffect[i];
                }
                if (this.data.MainPropGrow != null && i < this.data.MainPropGrow.Length)
                {
                    value += (float)this.data.MainPropGrow[i] * this.strengthenLv;
                }
            }
        }
        if (this.data.SlaveProp != null)
        {
            for (int i = 0; i < this.data.SlaveProp.Length; i++)
            {
                if (GetProTypeByDataId(this.data.SlaveProp[i]) == type
                    && this.data.SlavePropEffect != null && i < this.data.SlavePropEffect.Length)
                {
                    value += this.data.SlavePropEffect[i];
                }
            }
        }
        return value;
    }

    /// <summary>The property a table property id stands for (the ids are the FightProType values).</summary>
    public static BattleEnum.FightProType GetProTypeByDataId(uint dataId)
    {
        return (BattleEnum.FightProType)dataId;
    }

    /// <summary>Display name of a property (Localization key FightProType_&lt;name&gt;).</summary>
    public static string GetFightProTypeString(BattleEnum.FightProType type)
    {
        return Localization.instance.Get("FightProType_" + type);
    }

    /// <summary>A property without a display name is not listed.</summary>
    public static bool IsHideProperty(BattleEnum.FightProType type)
    {
        string key = "FightProType_" + type;
        return Localization.instance.Get(key) == key;
    }

    /// <summary>Two-character name of a slot (Localization key = the slot's name).</summary>
    public static string GetTypeString(EquipmentType type)
    {
        return Localization.instance.Get(type.ToString());
    }

    /// <summary>Sprite name of a slot's tab icon.</summary>
    public static string GetTypeIcon(EquipmentType type)
    {
        return "Icon_" + type;
    }
}
