/*
 * Wraps a part list and a colour list for one customisation tab and forwards their clicks outward
 * through two public delegates. PreInitialize must run once before RefreshContent, since it loads
 * both lists and hooks their events. When the part list marks its initially selected entry, the
 * colour list is shown only if that part's definition allows at least one colour.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class UIChooseRoleCustomColorContent : MonoBehaviour
{
    public UIChooseRoleCustomNormalList normalList;

    public UIChooseRoleCustomColorList colorList;

    public delegate void NormalListClickDelegate(AvatarItemData data);

    public NormalListClickDelegate NormalListClickEvent;

    public delegate void ColorListClickDelegate(int index);

    public ColorListClickDelegate ColorListClickEvent;

    /// <summary>
    /// 加载资源
    /// </summary>
    /// <param name="prefabID"></param>
    public void PreInitialize(int prefabID)
    {
        normalList.PreInitialize(prefabID);
        // Calling PreInitialize again adds these handlers a second time, so each click would be
        // forwarded twice.
        normalList.ChangeEvent += NormalListClickEventHandler;
        normalList.InitSelectedEvent += NormalListInitEventHandler;
        colorList.PreInitialize();
        colorList.ListEvent += ColorListClickEventHandler;
    }

    public void RefreshContent(
        PkgData.AvatarPartDefData data,
        global::PkgCS.AvatarPartType partType,
		int selectedPart,
		int selectedColor,
        Character character,
        ListView<AvatarItem> list)
    {
        normalList.RefreshContent(data, partType, selectedPart, character, list);
        colorList.RefreshContent(data, selectedColor);
    }

    private void NormalListClickEventHandler(AvatarItemData data)
    {
        if (NormalListClickEvent != null)
        {
            NormalListClickEvent(data);
        }
    }

    private void ColorListClickEventHandler(int index)
    {
        if (ColorListClickEvent != null)
        {
            ColorListClickEvent(index);
        }
    }

    /// <summary>
    /// This fires from inside normalList.RefreshContent, so the colour list's visibility follows
    /// the selection made during each refresh, not later clicks.
    /// </summary>
    private void NormalListInitEventHandler(AvatarItemData itemData)
    {
        CheckColorList(itemData);
    }

    private void CheckColorList(AvatarItemData itemData)
    {
        PkgData.AvatarPartDefData partDefData = Singleton<AvatarDataManager>.GetInstance().GetPartDefData(itemData.partType);
        if (partDefData != null && partDefData.bMaxColorCnt != 0)
        {
            colorList.gameObject.SetActive(true);
        }
        else
        {
            colorList.gameObject.SetActive(false);
        }
    }

}
