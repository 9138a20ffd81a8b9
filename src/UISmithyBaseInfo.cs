/*
 * Fills an equipment detail panel. Refresh writes the source equipment's main and secondary
 * properties into a pool of label rows, optionally next to the values of mTargetEquipment, then
 * hides the unused rows and lays out the grid again. It then shows who wears the equipment, or
 * whether it is only held or not owned at all, and passes the equipment on to equipItemInfo.
 * mSource must be set before Refresh is called.
 */
using System;
using Assets.Scripts.Common;
using UnityEngine;

public class UISmithyBaseInfo : MonoBehaviour
{
    [Serializable]
    public class PropertyLabel
    {
        public GameObject item;
        public UILabel title;
        public UILabel preLabel;
        public UILabel postLabel;
    }
    public UIEquipCommonItem equipItemInfo;

    public UIGridExtended propertyList;
    /// <summary>
    /// Must hold at least as many rows as the source has non-zero properties to show, because both
    /// loops index it without a bounds check.
    /// </summary>
    public PropertyLabel[] propertyLabels;

    public UILabel ownTitle;
    public UILabel ownLabel;
    public UITexture ownHeadIcon;

    public Equipment mSource;
    public Equipment mTargetEquipment;
    protected Character mCharacter;

    protected bool mIsAdd = false;

    /// <summary>
    /// refresh content in UI
    /// </summary>
    public void Refresh()
    {
        // Without config data there is nothing to show, and every row keeps its previous content.
        if (mSource.data == null)
        {
            return;
        }

        BattleEnum.FightProType proType;
        float prePropertyValue;
        float postPropertyValue;

        int arrayLength = 0;
        // Shared by both loops, so secondary properties fill the rows right after the main ones.
        int labelIndex = 0;

        //Main property refresh
        arrayLength = mSource.data.MainProp.Length;
        for (int i = 0; i < arrayLength; ++i)
        {
            if (mSource.data.MainProp[i] != 0)
            {
                proType = Equipment.GetProTypeByDataId((uint)mSource.data.MainProp[i]);

                // Max HP is never listed among the main properties and does not use up a row.
                if (proType == BattleEnum.FightProType.FP_MAXHP)
                {
                    continue;
                }

                string propertyName = Equipment.GetFightProTypeString(proType);

                // Values are rounded to one decimal, so 12.34 shows as 12.3.
                prePropertyValue = (float)Math.Round(mSource.GetPro(proType), 1); ;

                propertyLabels[labelIndex].title.text = propertyName + " +";

                propertyLabels[labelIndex].preLabel.text = prePropertyValue.ToString();

                // The comparison value appears only when a target equipment is set and the row has
                // a post label; otherwise the post label keeps what it showed before.
                if (mTargetEquipment != null && null != propertyLabels[labelIndex].postLabel)
                {
                    postPropertyValue = (float)Math.Round(mTargetEquipment.GetPro(proType), 1);

                    propertyLabels[labelIndex].postLabel.text = postPropertyValue.ToString();
                }
                propertyLabels[labelIndex].item.SetActive(true);
                labelIndex++;
            }
        }

        //Slave property refresh
        arrayLength = mSource.data.SlaveProp.Length;
        for (int i = 0; i < arrayLength; ++i)
        {
            if (mSource.data.SlaveProp[i] != 0)
            {
                proType = Equipment.GetProTypeByDataId((uint)mSource.data.SlaveProp[i]);

                string propertyName = Equipment.GetFightProTypeString(proType) + " +";

                prePropertyValue = (float)Math.Round(mSource.GetPro(proType), 1);

                // Percentage stats are stored scaled by 100, so a rounded value of 1250 shows as
                // 12.5%; other stats print as the rounded number.
                bool isPrecentage = Character.IsPrecentage(proType);

                propertyLabels[labelIndex].title.text = propertyName;

                if (isPrecentage)
                {
                    propertyLabels[labelIndex].preLabel.text = Math.Round(prePropertyValue / 100, 2) + "%";
                }
                else
                {
                    propertyLabels[labelIndex].preLabel.text = prePropertyValue.ToString();
                }

                if (mTargetEquipment != null && null != propertyLabels[labelIndex].postLabel)
                {
                    postPropertyValue = (float)Math.Round(mTargetEquipment.GetPro(proType), 1);

                    if (isPrecentage)
                    {
                        propertyLabels[labelIndex].postLabel.text = Math.Round(postPropertyValue / 100, 2) + "%";
                    }
                    else
                    {
                        propertyLabels[labelIndex].postLabel.text = postPropertyValue.ToString();
                    }


                }
                propertyLabels[labelIndex].item.SetActive(true);
                labelIndex++;
            }
        }

        //Deactive the other property item.
        arrayLength = propertyLabels.Length;
        // Starts from the first unused row and hides the rest, then Reposition lets the grid pack
        // the visible rows.
        for (; labelIndex < arrayLength; ++labelIndex)
        {
            propertyLabels[labelIndex].item.SetActive(false);
        }
        propertyList.Reposition();

        //Own character refresh
        if (mCharacter != null)
        {
            // With an owner, the panel shows the owner's icon, a fixed title and its name.
            if (null != ownHeadIcon)
            {
                ownHeadIcon.mainTexture = mCharacter.GetIconTextrue();
            }

            if (null != ownTitle)
            {
                ownTitle.text = "装备于：";
            }

            if (null != ownLabel)
            {
                ownLabel.text = mCharacter.name;
            }
        }
        else
        {
            if (null != ownHeadIcon)
            {
                ownHeadIcon.mainTexture = null;
            }

            if (null != ownTitle)
            {
                // Without an owner, the title tells apart equipment found in the backpack by code
                // (NotEquipment) from equipment not held at all (NotHave), and the icon and name
                // are cleared.
                if (MonoSingleton<BackpackManager>.GetInstance().GetBaseGoodsByCode(mSource.code, BaseGoods.GoodsType.EQUIPMENT) != null)
                {
                    ownTitle.text = Localization.instance.Get("NotEquipment");
                }
                else
                {
                    ownTitle.text = Localization.instance.Get("NotHave");
                }
            }

            if (null != ownLabel)
            {
                ownLabel.text = string.Empty;
            }
        }

        //equip item relate
        if (equipItemInfo != null)
        {

            // The item widget receives the source with the flag false and the ItemDungeonDropCount
            // key.
            equipItemInfo.RefreshEquip(mSource, false, "ItemDungeonDropCount");
        }
    }
}
