/*
 * Combines the part list and the colour list of the avatar shop and passes their clicks on through
 * its own events. When an item is clicked or first selected in the part list, the colour list is
 * shown only if that item's part type allows colours. PreInitialize must run first: it gives the
 * row prefab ID to the part list and subscribes to both lists.
 */
using UnityEngine;
using PkgData;
using PkgCS;

public class UIAvatarShopColorContent : MonoBehaviour
{
    public delegate void NormalListDelegate(AvatarItemData itemData);
    public delegate void ColorListDelegate(int index);
    public event NormalListDelegate NormalListClickEvent;
    public event NormalListDelegate NormalListInitEvent;
    public event ColorListDelegate ColorListClickEvent;

    public UIAvatarShopNormalList normalList;
    public UIChooseRoleCustomColorList colorList;

    public void PreInitialize(int prefabID)
    {
        normalList.PreInitialize(prefabID);
        // Handlers are added with +=, so each call subscribes them once more.
        normalList.ChangeEvent += NormalListClickEventHandler;
        normalList.InitSelectedEvent += NormalListInitEventHandler;

        colorList.PreInitialize();
        colorList.ListEvent += ColorListClickEventHandler;
    }

    public void RefreshContent(AvatarPartDefData data, AvatarPartType partType, int selectedPart, int selectedColor, Character character, ListView<AvatarItemData> list)
    {
        normalList.RefreshContent(data, partType, selectedPart, character, list);
        colorList.RefreshContent(data, selectedColor);
    }

    /// <summary>
    /// Refreshes only the part list; the colour list keeps its state.
    /// </summary>
    public void RefreshContent()
    {
        normalList.RefreshContent();
    }

    private void NormalListClickEventHandler(AvatarItemData itemData)
    {
        // Colour list visibility is updated before the event is forwarded, so listeners already
        // see it.
        CheckColorList(itemData);
        if (NormalListClickEvent != null)
        {
            NormalListClickEvent(itemData);
        }
    }

    private void ColorListClickEventHandler(int index)
    {
        if (ColorListClickEvent != null)
        {
            ColorListClickEvent(index);
        }
    }

    private void NormalListInitEventHandler(AvatarItemData itemData)
    {
        CheckColorList(itemData);
        if (NormalListInitEvent != null)
        {
            NormalListInitEvent(itemData);
        }
    }

    //根据身体部件定义列表中数据是否为0控制确保列表是否显示
    private void CheckColorList(AvatarItemData itemData)
    {
        AvatarPartDefData avatarDefData = AvatarDataManager.GetInstance().GetPartDefData(itemData.partType);
        // A missing part definition or a colour count of zero hides the list.
        if (avatarDefData != null && avatarDefData.bMaxColorCnt != 0)
        {
            colorList.gameObject.SetActive(true);
        }
        else
        {
            colorList.gameObject.SetActive(false);
        }
    }
}
