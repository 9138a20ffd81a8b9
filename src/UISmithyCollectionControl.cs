/*
 * Smithy collection screen built on UIBaseCollection. Its tab bar offers an all-positions tab plus
 * one tab per equipment position, each carrying a bit mask. Filter turns the selected mask into
 * Equipment entries from the equipment config and puts those whose pieces are all collected at the
 * front of unownData. Selecting a bag item hands its equipment to the smithy tab control and
 * switches that control to the source view. The quality and level flags set the direction of the
 * comparison helpers and are reset to true each time the screen repeats its initialization.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Common;
using UnityEngine;
using Object = System.Object;

public class UISmithyCollectionControl : UIBaseCollection
{
    private bool mIsQualitySort = true;
    private bool mIsLevelSort = true;

    protected override void OnInitialize()
    {
        base.OnInitialize();
    }

    protected override void InitTabBar()
    {

        // The all tab's mask sets one bit per listed position: a list length of 3 gives (1 << 3) -
        // 1 = 7, which covers bits 0 to 2.
        AddItem("全",
                "部",
                (1u << Equipment.EquipmentTypeList.Length) - 1u);
        AddItem(Equipment.EquipmentType.EQUIP_POSITION_WEAPON);
        AddItem(Equipment.EquipmentType.EQUIP_POSITION_ARMOR);
        AddItem(Equipment.EquipmentType.EQUIP_POSITION_NACKLACE);
    }

    protected override void OnIntializeRepeat()
    {
        mIsQualitySort = true;
        mIsLevelSort = true;
        base.OnIntializeRepeat();
    }

    protected override void OnControlDisable()
    {
        // Clears every pooled texture when the control is disabled.
        MonoSingleton<UIResourcesPool>.GetInstance().ClearAllTexture();
    }

    /// <summary>
    /// Splits the position name into its first two characters for the two label parts and uses the
    /// bit 1 &lt;&lt; position as the filter; a null name adds no tab.
    /// </summary>
    private void AddItem(Equipment.EquipmentType type)
    {
        string typeString = Equipment.GetTypeString(type);
        if (typeString != null)
        {
            AddItem(typeString[0].ToString(), typeString[1].ToString(), (uint)(1 << (int)type), Equipment.GetTypeIcon(type));
        }
    }

    protected override void Filter(uint filterValue)
    {
        // Builds a level-1 Equipment for each config entry that is non-null, matches the mask and
        // has a piece id; entries without pieces are skipped.
        ListView<PkgData.EquipDetailConf> equipList = Singleton<EquipmentDataManager>.GetInstance().GetList();

        if (equipList == null)
        {
            return;
        }

        PkgData.EquipDetailConf equipDetailConf;
        for (int i = 0, count = equipList.Count; i < count; i++ )
        {
            equipDetailConf = equipList[i];

            if (equipDetailConf == null)
            {
                continue;
            }

            if (!CheckPositionLimitEnable((int)filterValue, equipDetailConf.iPosition))
            {
                continue;
            }

            if (equipDetailConf.iPieceId == 0)
            {
                continue;
            }

            Equipment equipment = new Equipment((uint)equipDetailConf.wID, 1);
            // With enough pieces (a held count of at least iPieceNum, for example 30 of 30), the
            // equipment goes to the front of unownData; otherwise it is added through
            // AddBaseGoodsData with false.
            if (equipDetailConf.iPieceNum <= 
                MonoSingleton<BackpackManager>.GetInstance().GetBaseItemNum((uint)equipDetailConf.iPieceId))
            {
                unownData.Insert(0, equipment);
            }
            else
            {
                AddBaseGoodsData(equipment, false);
            }
        }
    }

    /// <summary>
    /// Returns true when bit type of limit is set. For limit 5 (binary 101) and type 2 it tests 4,
    /// keeps 4, shifts it down to 1 and returns true; type 1 keeps 0 and returns false.
    /// </summary>
    private bool CheckPositionLimitEnable(int limit, int type)
    {
        int temp = limit;
        int bit = 1 << type;
        int result = temp & bit;
        result = result >> type;
        result = result & 1;
        if (result == 1)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Insertion sort: each element moves earlier past neighbours for which CheckTypeSort is true,
    /// so equal elements keep their order.
    /// </summary>
    private void Sort(List<BaseGoods> list)
    {
        Equipment value;
        int i, j;

        for (i = 1; i < list.Count; i++)
        {
            //pick a value
            value = list[i] as Equipment;

            //move 
            for (j = i; (j > 0) && (CheckTypeSort(list[j - 1] as Equipment, value)); j--)
            {
                //move
                list[j] = list[j - 1];
            }

            //place
            list[j] = value;
        }
    }

    /// <summary>
    /// Returns true when a should come after b: first by ascending position type, then by quality
    /// and level.
    /// </summary>
    private bool CheckTypeSort(Equipment a, Equipment b)
    {
        if (a.equipmentType > b.equipmentType)
        {
            return true;
        }

        if (a.equipmentType == b.equipmentType)
        {
            return CheckQualitySort(a, b);
        }

        return false;
    }

    /// <summary>
    /// With mIsQualitySort set, higher quality comes first; with it cleared, lower quality comes
    /// first. Equal quality falls through to level.
    /// </summary>
    private bool CheckQualitySort(Equipment a, Equipment b)
    {
        if (mIsQualitySort)
        {
            if (a.quality < b.quality)
            {
                return true;
            }
            else if (a.quality == b.quality)
            {
                return CheckLevelSort(a, b);
            }
        }
        else
        {
            if (a.quality > b.quality)
            {
                return true;
            }
            else if (a.quality == b.quality)
            {
                return CheckLevelSort(a, b);
            }
        }

        return false;
    }

    /// <summary>
    /// With mIsLevelSort set, higher strengthen levels come first; with it cleared, lower ones do.
    /// Equal levels keep their order.
    /// </summary>
    private bool CheckLevelSort(Equipment a, Equipment b)
    {
        if (mIsLevelSort)
        {
            if (a.strengthenLv < b.strengthenLv)
            {
                return true;
            }
        }
        else
        {
            if (a.strengthenLv > b.strengthenLv)
            {
                return true;
            }
        }
        return false;
    }

    protected override void Sort()
    {
    }

    private void CanCombine()
    {
    }

    private void QualitySortClickHandler(GameObject go)
    {
        // Each click flips the direction, then sorts and refreshes the bag.
        mIsQualitySort = !mIsQualitySort;

        Sort();
        RefreshBag();
    }

    private void LevelSortClickHandler(GameObject go)
    {
        mIsLevelSort = !mIsLevelSort;

        Sort();
        RefreshBag();
    }

    protected override void BagSelectedHandler()
    {
        // The selected item must carry UISmithyCollectionBagItem. Its equipment becomes the smithy
        // tab's data before the view changes to the source page.
        UISmithyCollectionBagItem item = GetSelectedItem().GetComponent<UISmithyCollectionBagItem>();
        Equipment equip = item.data;
        Singleton<UIHallManagerRegister>.GetInstance().smithyTabControl.SetData(equip);
        Singleton<UIHallManagerRegister>.GetInstance().smithyTabControl.ChangeViewType(UISmithyNotificationConst.ViewType.EQUIPMENT_SOURCE);
    }

    protected override UIBaseCollectionBag.DisplayType GetDisplayOwnType()
    {
        return UIBaseCollectionBag.DisplayType.NoDisplay;
    }

    /// <summary>
    ///  get can be combine equipment in unown list.
    /// </summary>
    /// <returns></returns>
    public GameObject GetNewbieGuideListEnableCombineItemGameObject()
    {
        // Returns the first unowned equipment whose held piece items reach iPieceNum, after
        // turning the bag to the page that shows it; returns null when none qualifies.
        for (int i = 0, count = unownData.Count;i < count;i++)
        {
            Equipment item = unownData[i] as Equipment;
            if (item != null && item.data != null 
                && item.data.iPieceId != 0)
            {
                var haveNum = MonoSingleton<BackpackManager>.GetInstance().GetBaseGoodsNum((uint)item.data.iPieceId, BaseGoods.GoodsType.ITEM);
                if(haveNum >= item.data.iPieceNum)
                {
                    collectionBag.SetPage(collectionBag.GetItemPageIndex(unownData[i], false, i));
                    return GetUnownListItem(unownData[i]);
                }
            }
        }

        return null;
    }

    /// <summary>
    /// dispose.
    /// </summary>
    protected override void  OnDispose()
    {
        if (collectionBag != null)
        {
            collectionBag.SmithyDispose();
        }
    }
    /// <summary>
    /// on back.
    /// </summary>
    public override void OnBack()
    {
        // Goes back through BackClickHandler with no sender, then increments the Boot close-window
        // counter.
        Debug.Log("activity onback");
        BackClickHandler(null);
        MonoSingleton<Boot>.GetInstance().CloseWindowFlag++;
    }
}
