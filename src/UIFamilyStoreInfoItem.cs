/*
 * One row of the store level table. InitWithInfoData keeps the data record and writes its level,
 * slot count, required family level and maintenance cost into four labels as plain numbers.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class UIFamilyStoreInfoItem : MonoBehaviour {

    public UILabel levelLabel;

    public UILabel slotNumLabel;

    public UILabel familyLevelLabel;

    public UILabel maintainMoneyLabel;

    public FamilyStoreInfoData bindedData;

    public void InitWithInfoData(FamilyStoreInfoData dd)
    {
        bindedData = dd;
        levelLabel.text = dd.dwLevel.ToString();
        slotNumLabel.text = dd.dwStoreSlotNum.ToString();
        familyLevelLabel.text = dd.dwUpNeedFamilyLevel.ToString();
        maintainMoneyLabel.text = dd.dwMaintainMoney.ToString();
    }

    
}
