/*
 * Builds a popup that compares avatar stat bonuses. RefreshTotalAdd splits the tried-on items into
 * owned, not-yet-owned and all, sums each group's property values by property id, and fills a
 * pooled list with one row per property found in the full set. Each row shows the owned sum beside
 * the to-be-added sum, with 0 where a group lacks that property. Two labels list each group's part
 * names joined by "+". The six lists are fields rebuilt on every call, so they hold the results of
 * the last refresh.
 */
using PkgCS;
using UnityEngine;
using Assets.Scripts.Common;

public class UIAvatarTotalAddpro : UIBaseControl
{
    /// <summary>
    /// One summed stat: a property id and its accumulated value, both 16-bit.
    /// </summary>
    public class AvatarProAdd
    {
        public ushort propTitle;
        public ushort propValue;
    }

    public UIEventListener closeBtn;
    public Transform mHaveList;

    public UILabel havePart; // 原有部件
    public UILabel addPart; // 添加部件

    public ListView<AvatarProAdd> avataAddProList = new ListView<AvatarProAdd>();
    public ListView<AvatarProAdd> avataHaveProList = new ListView<AvatarProAdd>();
    public ListView<AvatarProAdd> totalProList = new ListView<AvatarProAdd>();

    public ListView<AvatarItemData> curAvatarInfoList = new ListView<AvatarItemData>();
    public ListView<AvatarItemData> addAvatarInfoList = new ListView<AvatarItemData>();
    public ListView<AvatarItemData> totalInfoList = new ListView<AvatarItemData>();

    string mItemPrefabPath = "UIPrefabs/Avatar/AvatarTotalPropItem";
    int mPrefabID = -1;

    protected override void OnPreInitialize()
    {
        closeBtn.onClick = OnCloseClickHandler;

        // The pool id is used for row spawning in RefreshTotalAdd; it stays -1 until this runs.
        mPrefabID = MonoSingleton<UIResourcesPool>.GetInstance().AddPrefab(mItemPrefabPath, 1u);
    }
    /// <summary>
    /// 刷新体现预览的属性
    /// </summary>
    /// <param name="tryonAvatarInfo">炫装信息</param>
    public void RefreshTotalAdd(ListView<AvatarItemData> tryonAvatarInfo)
    {
        // Classification must come first, because the three ComputePro calls read the lists it
        // fills.
        ClassifyAvatarOwn(tryonAvatarInfo);

        //已经拥有的炫装属性
        ComputePro(avataHaveProList, curAvatarInfoList);
        //准备添加的炫装属性
        ComputePro(avataAddProList, addAvatarInfoList);
        //全部添加后的炫装属性
        ComputePro(totalProList, totalInfoList);

        // When no item carries any property there is nothing to compare, so the tip is shown and
        // the popup is never enabled.
        if (totalProList.Count == 0)
        {
            MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(   Localization.instance.Get("NO_AVATAR_PRO_ADD"));
            return;
        }
        MonoSingleton<UIHallManager>.GetInstance().avatarTotalAddProControl.controlEnabled = true;

        // 清除子物体
        while (mHaveList.childCount != 0)
        {
            // Each FreePrefab call must take child 0 out of mHaveList, or this loop does not end.
            MonoSingleton<UIResourcesPool>.GetInstance().FreePrefab(mHaveList.GetChild(0).gameObject);
        }

        // 属性动态填充
        for (int i = 0; i < totalProList.Count; i++)
        {
            var item = MonoSingleton<UIResourcesPool>.GetInstance().GetPrefabInstance(mPrefabID, mHaveList.transform, true);
            if (item == null)
            {
                // A failed spawn is skipped, so that property gets no row.
                continue;
            }

            UIActorPropDetailItem proItem = item.GetComponent<UIActorPropDetailItem>();
            if (proItem != null)
            {
                // Row ids come from totalProList. A property found only in the owned group, or
                // only in the added group, still gets a row, with the other side shown as 0.
                proItem.RefreshInCompareStyle((BattleEnum.FightProType)totalProList[i].propTitle,
                    GetPropValueByTitle(avataHaveProList, totalProList[i].propTitle).ToString(),
                    GetPropValueByTitle(avataAddProList, totalProList[i].propTitle).ToString());
            }
        }
       
        // 布局
        var grid = mHaveList.GetComponent<UIGridExtended>();
        grid.Reposition();

        //部件刷新
        havePart.text = GetAddPartString(curAvatarInfoList);
        addPart.text = GetAddPartString(addAvatarInfoList);
    }

    private string GetAddPartString(ListView<AvatarItemData> list)
    {
        string ret = string.Empty;
        // Only entries with a positive proID add a name. A "+" is inserted only once ret is
        // non-empty, so a head entry followed by a hair entry gives the helmet name, "+", then the
        // hair name. An unknown type with its empty name at the front adds neither text nor a
        // separator.
        for (int i = 0; i < list.Count; ++i)
        {
            if (list[i].proID > 0)
            {
                if (ret != string.Empty)
                {
                    ret += "+";
                }
                ret += GetAvatarPartNameByType(list[i].partType);
            }
        }
        return ret;
    } 

    string GetAvatarPartNameByType(AvatarPartType type)
    {
        string ret = string.Empty;
        // The listed part types map to localization keys; any other type yields an empty string.
        switch(type)
        {
            case AvatarPartType.AVATAR_PART_HEAD:
                ret = Localization.instance.Get("AVATAR_PART_Helmet");
                break;
            case AvatarPartType.AVATARPARTTYPE_HAIR:
                ret = Localization.instance.Get("AVATAR_PART_Hair");
                break;
            case AvatarPartType.AVATAR_PART_FACE_HEAD:
                ret = Localization.instance.Get("AVATAR_PART_Head");
                break;
            case AvatarPartType.AVATAR_PART_EYEBROW:
                ret = Localization.instance.Get("AVATAR_PART_Eyebrow");
                break;
            case AvatarPartType.AVATAR_PART_EYE:
                ret = Localization.instance.Get("AVATAR_PART_Eyes");
                break;
            case AvatarPartType.AVATAR_PART_MOUTH:
                ret = Localization.instance.Get("AVATAR_PART_Lips");
                break;
            case AvatarPartType.AVATAR_PART_FACEOBJ:
                ret = Localization.instance.Get("AVATAR_PART_FaceFeature");
                break;
            case AvatarPartType.AVATARPARTTYPE_FASHION:
                ret = Localization.instance.Get("AVATAR_PART_Chest");
                break;
            case AvatarPartType.AVATARPARTTYPE_CLOAK:
                ret = Localization.instance.Get("AVATAR_PART_Cloak");
                break;
            default:
                ret = string.Empty;
                break;
        }
        return ret;
    }

    ushort GetPropValueByTitle(ListView<AvatarProAdd> list, ushort propTitle)
    {
        // Linear search that returns the first match's value, or 0 when the id is absent.
        for (int i = 0; i < list.Count; ++i)
        {
            if (list[i].propTitle == propTitle)
            {
                return list[i].propValue;
            }
        }
        return 0;
    }

    void ClassifyAvatarOwn(ListView<AvatarItemData> tryonAvatarInfo)
    {
        curAvatarInfoList.Clear();
        addAvatarInfoList.Clear();
        totalInfoList.Clear();

        // Null entries are dropped. Every other entry goes into totalInfoList and into exactly one
        // of the owned or to-add lists, chosen by its own flag.
        for (int i = 0; i < tryonAvatarInfo.Count; ++i)
        {
            if (tryonAvatarInfo[i] != null)
            {
                totalInfoList.Add(tryonAvatarInfo[i]);
                if (tryonAvatarInfo[i].own)
                {
                    curAvatarInfoList.Add(tryonAvatarInfo[i]);
                }
                else
                {
                    addAvatarInfoList.Add(tryonAvatarInfo[i]);
                }
            }
        }
    }

    void TransformAvatarInfoToItemList(AvatarInfo avtInfo)
    {
        curAvatarInfoList.Clear();

        // Rebuilds the owned list from each slot of the config array, treating the slot index as
        // the part type and skipping index 9.
        for (int i = 0; i < avtInfo.Config.Length; ++i)
        {
            if (i != 9)
            {
                AvatarItemData item = Singleton<AvatarDataManager>.GetInstance().GetAvatarItemData((PkgCS.AvatarPartType)i, (uint)avtInfo.Config[i].partID, MonoSingleton<LeaderCharacterManager>.GetInstance().LeaderCharacter);
                curAvatarInfoList.Add(item);
            }
        }
    }

    void ComputePro(ListView<AvatarProAdd> list, ListView<AvatarItemData> avatarItem)
    {
        list.Clear();
        // Items without a property config are skipped. For each remaining item, its first iPropNum
        // key/value pairs are merged into list.
        for (int i = 0; i < avatarItem.Count; ++i)
        {
            if(Singleton<AvatarDataManager>.GetInstance().GetPropConfByAvatarData(avatarItem[i]) == null)
            {
                continue;
            }

            for (int j = 0; j < Singleton<AvatarDataManager>.GetInstance().GetPropConfByAvatarData(avatarItem[i]).iPropNum; ++j)
            {
                ComputeProList(list, Singleton<AvatarDataManager>.GetInstance().GetPropConfByAvatarData(avatarItem[i]).PropKay[j], Singleton<AvatarDataManager>.GetInstance().GetPropConfByAvatarData(avatarItem[i]).PropValue[j]);
            }
        }
    }

    /// <summary>
    /// Merges one value into list by id: an existing entry is increased, otherwise a new entry is
    /// appended, so ids stay unique. For example, adding 10 and then 15 for the same id gives one
    /// entry of 25. The sum is cast back to ushort, so a total past 65535 wraps around.
    /// </summary>
    void ComputeProList(ListView<AvatarProAdd> list,ushort propTitle,ushort propValue){
        for (int i = 0; i < list.Count; ++i)
        {
            if (list[i].propTitle == propTitle)
            {
                list[i].propValue = (ushort)(list[i].propValue + propValue);
                return;
            }
        }
        
        AvatarProAdd avatarProAdd = new AvatarProAdd();
        avatarProAdd.propTitle = propTitle;
        avatarProAdd.propValue = propValue;
        list.Add(avatarProAdd);
    }

    private void OnCloseClickHandler(GameObject go)
    {
        // Closing only disables the control; the lists and spawned rows stay until the next
        // refresh.
        controlEnabled = false;
    }
}     
