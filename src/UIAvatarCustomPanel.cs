/*
 * Avatar customization panel with a tab bar of part types and a content area listing items and
 * colors for the selected tab. PreInitialize creates the data list, registers the item prefab with
 * the pool and hooks the content's click events. OnInitialize builds the tab data from
 * AvatarDataManager's part definitions, labels the tabs and subscribes to tab changes. RefreshData
 * supplies the character and avatar and sets the tab index to 0, and TabBarChangeHandler filters
 * the usable items into the content. Item and color clicks change the avatar and raise
 * RefreshAvtEvent so listeners redraw.
 */
using UnityEngine;
using PkgCS;
using PkgData;
using Assets.Scripts.Common;

public class UIAvatarCustomPanel : UIBasePanel
{
	public delegate void VoidDelegate();
    
    /// <summary>
    /// Passed with the prefab path to AddPrefab as the pool count for list items.
    /// </summary>
    private const int CHOOSE_ROLE_CUSTOM_LIST_ITEM_NUM = 4;
    
    public UIChooseRoleCustomColorContent colorContent;
    public UIChooseRoleCustomTabBar tabBar;

    //dataModel
	private ListView<AvatarPartDefData> mDataList = null;
    //ui prefab id
    private int mPrefabID = 0;
	//dataModel
	private Avatar mAvatar = null;
	/// <summary>
	/// While this is null, Filter adds nothing, so every tab lists no items.
	/// </summary>
	private Character mCharacter = null;
	//control
	public event VoidDelegate RefreshAvtEvent;
	/// <summary>
	/// Raised only when the fashion tab is shown.
	/// </summary>
	public event VoidDelegate FocusEvent;
    //flag
    private bool mIsOnlyFree = false;
    
    //ui tabBar info
    string[] tabItemPreNames = new string[] { "头", "眉", "眼", "嘴", "装", "炫" };
    /// <summary>
    /// Tab i is labeled with the pair tabItemPreNames[i] and tabItemPostNames[i]; there are six
    /// pairs, so more than six tabs would index past these arrays.
    /// </summary>
    string[] tabItemPostNames = new string[] { "部", "毛", "睛", "唇", "饰", "装" };

    //ui prefab
    string mItemPrefabPath = "UIPrefabs/ChooseRole/UIChooseRoleCustomListBigItem";

    public override void PreInitialize()
    {
        //init dataModel
        mDataList = new ListView<AvatarPartDefData>();
        //instance
        tabBar.PreInitialize();
        //init ui prefab id
        mPrefabID = MonoSingleton<UIResourcesPool>.GetInstance().AddPrefab(mItemPrefabPath, CHOOSE_ROLE_CUSTOM_LIST_ITEM_NUM);
        //child ui pre init
        colorContent.PreInitialize(mPrefabID);
        //child ui event register
        colorContent.NormalListClickEvent += NormalListClickHandler;
        // PreInitialize must run before OnInitialize, because mDataList is created here and
        // colorContent needs the prefab ID.
        colorContent.ColorListClickEvent += ColorListClickHandler;
    }
    
    protected override void OnInitialize()
    {
        AvatarPartDefData[] newPartDefList = LinqS.ToArray(Singleton<AvatarDataManager>.GetInstance().partDefList);
        if (newPartDefList != null)
        {
            for (int i = 0; i < newPartDefList.Length; i++)
            {
                AvatarPartDefData partDefData = newPartDefList[i];
                if (partDefData == null)
                {
                    continue;
                }
                // These part types get no tab of their own; back hair items are listed under the
                // hair tab instead.
                if (    partDefData.bPartType == (byte)AvatarPartType.AVATARPARTTYPE_BACKHAIR ||
                        partDefData.bPartType == (byte)AvatarPartType.AVATARPARTTYPE_BODY ||
                        partDefData.bPartType == (byte)AvatarPartType.AVATARPARTTYPE_CLOAK ||
                        partDefData.bPartType == (byte)AvatarPartType.AVATARPARTTYPE_WING ||
                        partDefData.bPartType == (byte)AvatarPartType.AVATARPARTTYPE_LOCOMOTOR
                    )
                {
                    continue;
                }
                // The position in mDataList is the tab index that TabBarChangeHandler and
                // ColorListClickHandler use.
                mDataList.Add(newPartDefList[i]);
            }
        }

        //init tabBar
        tabBar.Initialize(mDataList);
        //ui event register
        tabBar.StateChangeEvent += TabBarChangeHandler;

        //add tab item text reset
        for (int i = 0, imax = tabBar.list.Count;i < imax; i++)
		{
            tabBar.list[i].SetText(tabItemPreNames[i], tabItemPostNames[i]);
		}
        //ui reset
        tabBar.GetComponent<UIGridExtended>().Reposition();
    }
    
	protected override void OnInitializeRepeat()
	{
	}
	
	public void RefreshData(Character character, Avatar avatar, bool onlyFree)
	{
        mIsOnlyFree = onlyFree;
		mCharacter = character;
		mAvatar = avatar;
		// The handlers return early until mAvatar is set here.
		tabBar.currentIndex = 0;
	}

	private void TabBarChangeHandler()
	{
		if (null == mAvatar)
		{
			return;
		}
        // The tab index selects the part definition for this tab.
        AvatarPartDefData newPartDefData = mDataList[tabBar.currentIndex];
        if (newPartDefData == null)
        {
            return;
        }
        ListView<AvatarItem> newFilterList = new ListView<AvatarItem>();
        //读取数据
        if (newPartDefData.bPartType == (byte)AvatarPartType.AVATARPARTTYPE_HAIR)
        {
            Filter(newFilterList, GetList(AvatarPartType.AVATARPARTTYPE_HAIR), AvatarPartType.AVATARPARTTYPE_HAIR);
            Filter(newFilterList, GetList(AvatarPartType.AVATARPARTTYPE_BACKHAIR), AvatarPartType.AVATARPARTTYPE_BACKHAIR);
        }
        else
        {
            Filter(newFilterList, GetList((AvatarPartType)newPartDefData.bPartType), (AvatarPartType)newPartDefData.bPartType);
        }
        AvatarPartType newCurAvtPartType;
        // The current part on the hair tab is back hair only when the avatar's back hair slot has
        // a nonzero partID; otherwise it is hair.
        if (newPartDefData.bPartType == (byte)AvatarPartType.AVATARPARTTYPE_HAIR)
        {
            if (mAvatar.GetConfig()[(uint)AvatarPartType.AVATARPARTTYPE_BACKHAIR].partID == 0)
            {
                newCurAvtPartType = AvatarPartType.AVATARPARTTYPE_HAIR;
            }
            else
            {
                newCurAvtPartType = AvatarPartType.AVATARPARTTYPE_BACKHAIR;
            }
        }
        else
        {
            newCurAvtPartType = (AvatarPartType)newPartDefData.bPartType;
        }
        // The part ID is read for newCurAvtPartType, while the color index is read for the tab's
        // own part type.
        colorContent.RefreshContent(
            mDataList[tabBar.currentIndex], 
            newCurAvtPartType,
            mAvatar.GetConfig()[(uint)newCurAvtPartType].partID, 
            mAvatar.GetConfig()[(int)newPartDefData.bPartType].colorIdx,
            mCharacter,
            newFilterList);

        if (newCurAvtPartType == AvatarPartType.AVATARPARTTYPE_FASHION && FocusEvent != null)
        {
            FocusEvent();
        }
	}

	private ListView<AvatarItem> GetList(AvatarPartType type)
	{
        // Only-free mode lists the manager's free items; otherwise the backpack's items are
        // listed.
        if (mIsOnlyFree)
        {
            return Singleton<AvatarDataManager>.GetInstance().GetFreeItemList(type);  
        }
        return MonoSingleton<BackpackManager>.GetInstance().GetAvatarItemList(type);
	}
    
	/// <summary>
	/// Appends to source the items of target that pass the ownership and classification checks for
	/// partType.
	/// </summary>
	private void Filter(ListView<AvatarItem> source, ListView<AvatarItem> target,AvatarPartType partType)
	{
		if (null == mCharacter)
		{
			return;
		}
        AvatarPartDefData partDefData = Singleton<AvatarDataManager>.GetInstance().GetPartDefData(partType);
        for (int i = 0, max = (int)target.Count; i < max; i++)
        {
            AvatarItemData itemData = target[i].data;
            if (itemData == null)
            {
                continue;
            }
            // Only-free mode keeps items marked initialOptional; otherwise only owned items are
            // kept.
            if(mIsOnlyFree)
            {
                if (!itemData.initialOptional)
                {
                    continue;
                }
            }
            else
            {
                if(!itemData.own)
                {
                    continue;
                }
                // A locomotor item is dropped if it matches the original avatar's locomotor, or
                // the cloth of the character's current phase (astPhases indexed by Phase - 1). It
                // is also dropped when either source of data is missing.
                if (itemData.partType == AvatarPartType.AVATARPARTTYPE_LOCOMOTOR)
                {
                    if (mCharacter.originalAvtInfo == null || mCharacter.originalAvtInfo.Config == null || itemData.partID == mCharacter.originalAvtInfo.Config[(uint)AvatarPartType.AVATARPARTTYPE_LOCOMOTOR].partID)
                    {
                        continue;
                    }

                    if (mCharacter.professionData == null || mCharacter.professionData.astPhases == null || itemData.partID == mCharacter.professionData.astPhases[mCharacter.Phase - 1].wClothID)
                    {
                        continue;
                    }
                }
            }
            // classifyType 0 fits every character. Otherwise it must match the body ID, profession
            // or sex, as the part definition's bResClassify chooses; other classifications keep
            // the item.
            if(itemData.classifyType != 0 && partDefData != null)
            {
                switch ((AvatarPartResClassify)partDefData.bResClassify)
                {
                    case AvatarPartResClassify.AVATARPARTTYPE_RESCLASSIFY_BODY:
                        if (mCharacter.avtInfo == null || itemData.classifyType != mCharacter.avtInfo.BodyID)
                        {
                            continue;
                        }
                        break;
                    case AvatarPartResClassify.AVATARPARTTYPE_RESCLASSIFY_PROFESSION:
                        if (itemData.classifyType != (uint)mCharacter.ProfessionType)
                        {
                            continue;
                        }
                        break;
                    case AvatarPartResClassify.AVATARPARTTYPE_RESCLASSIFY_SEX:
                        if (mCharacter.avtInfo == null || itemData.classifyType != mCharacter.avtInfo.Sex)
                        {
                            continue;
                        }
                        break;
                    default:
                        break;
                }
            }
            source.Add(target[i]);
        }
	}

    //ui event handler area(2)
    private void NormalListClickHandler(AvatarItemData data)
    {
        AvatarPartType partType = data.partType;
        ssLogger.Log("NormalListClickHandler" + partType + "," + data.itemId);
        // Back hair is set to 0 before the hair part is changed, so only one of the two is active.
        // TabBarChangeHandler reads a back hair ID of 0 to mean hair is current.
        if (partType == AvatarPartType.AVATARPARTTYPE_HAIR)
        {
            mAvatar.ChangePart(AvatarPartType.AVATARPARTTYPE_BACKHAIR, 0);
            mAvatar.ChangePart(partType, data.partID);
        }
        else
        {
            mAvatar.ChangePart(partType, data.partID);
        }

        if (RefreshAvtEvent != null)
        {
            RefreshAvtEvent();
        }
    }

    private void ColorListClickHandler(int index)
    {
        // The color goes to the tab's part type, even on the hair tab when back hair is the
        // visible part.
        AvatarPartDefData newPartDefData = mDataList[tabBar.currentIndex];
        if (newPartDefData == null)
        {
            return;
        }
        AvatarPartType partType = (AvatarPartType)newPartDefData.bPartType;
        ssLogger.Log("ColorListClickHandler" + partType + "," + index);
        // The index is cast to byte, so values above 255 wrap.
        mAvatar.ChangePartColor(partType, (byte)index);

        if (RefreshAvtEvent != null)
        {
            RefreshAvtEvent();
        }
    }

    public void Reset()
    {

    }

}
