/*
 * Builds one tab per avatar part definition that passes two filters, then trims the caller's
 * definition list to match the tabs. A part passes when its type lies outside the open range
 * between the illusion and DIY-begin types, or is the ride type, and the avatar data says items of
 * that type are on sale. PreInitialize must register the tab prefab before Initialize.
 */
using UnityEngine;
using Assets.Scripts.Common;
using PkgCS;

public class UIChooseRoleCustomTabBar : UITabBar
{
    private const int CHOOSE_ROLE_CUSTOM_TAB_BAR_ITEM_NUM = 6;

    private int mPrefabID;

    private string mItemPrefabPath = "UIPrefabs/ChooseRole/UIChooseRoleCustomTabBarItem";

    public void PreInitialize()
    {
        mPrefabID = MonoSingleton<UIResourcesPool>.GetInstance().AddPrefab(mItemPrefabPath, CHOOSE_ROLE_CUSTOM_TAB_BAR_ITEM_NUM);
    }

    public void Initialize(ListView<PkgData.AvatarPartDefData> dataList)
    {
        int i = 0;

        for (i = 0; i < dataList.Count; ++i)
        {
            // For example, the ride type always passes this test, while any other type strictly
            // between the two bounds is skipped.
            if (!(dataList[i].bPartType > (int)AvatarPartType.AVATAR_PART_ILLUSION
              && dataList[i].bPartType < (int)AvatarPartType.AVATAR_PART_DIYBEGIN
              && dataList[i].bPartType != (int)AvatarPartType.AVATAR_PART_RIDE))
            {
                PkgData.AvatarPartDefData data = dataList[i];


                if (!Singleton<AvatarDataManager>.GetInstance().isHaveItemSell((AvatarPartType)data.bPartType))
                {
                    continue;
                }

                UITabBarItem tabBarItem = MonoSingleton<UIResourcesPool>.GetInstance().GetPrefabInstance(mPrefabID, transform, true, true, true, true).GetComponent<UITabBarItem>();
                if (tabBarItem == null)
                {
                    continue;
                }
                // Only the definition at position 0 marks its tab as selected at start.
                if (i == 0)
                {
                    tabBarItem.originalSelected = true;
                }

                // The equipment part shows a localized suit label from the AvatarSuitName key
                // instead of its own name bytes.
                if (data.bPartType != (int)AvatarPartType.AVATAR_PART_EQUIPMENT)
                {
                    tabBarItem.SetText(data == null ? string.Empty : StringHelper.BytesToString(data.szName));
                }
                else
                {
                    tabBarItem.SetText(Localization.instance.Get("AvatarSuitName"));
                }
                tabBarItem.SetEnable(true);
                AddItem(tabBarItem, true);
            }
        }

        // Runs backwards so removing entries does not shift ones not yet visited. Tabs were
        // filtered by range as well as by sale, so both filters are applied here to keep the
        // orders aligned.
        for (i = dataList.Count - 1; i >= 0; i--)
        {
            PkgData.AvatarPartDefData data = dataList[i];
            if ((data.bPartType > (int)AvatarPartType.AVATAR_PART_ILLUSION
              && data.bPartType < (int)AvatarPartType.AVATAR_PART_DIYBEGIN
              && data.bPartType != (int)AvatarPartType.AVATAR_PART_RIDE)
              || !Singleton<AvatarDataManager>.GetInstance().isHaveItemSell((AvatarPartType)data.bPartType))
            {
                // This changes the list the caller passed in, so afterwards its positions line up
                // with the tab positions.
                dataList.Remove(data);
            }
        }
    }
}
