/*
 * Thin wrapper around a UIAvatarShopNormalList. PreInitialize passes the item prefab id on and
 * subscribes to the list's ChangeEvent; both RefreshContent overloads forward to the list, and
 * item clicks are re-raised as NormalListClickEvent. PreInitialize must run before the full
 * refresh so that the list knows which prefab to create.
 */
using UnityEngine;
using Assets.Scripts.Common;

//外观商店外观类按钮[常规]
public class UIAvatarShopNormalContent : MonoBehaviour
{
    public UIAvatarShopNormalList normalList;

    public delegate void NormalListClickDelegate(AvatarItemData Item);
    /// <summary>
    /// 点击事件
    /// </summary>
    public event NormalListClickDelegate NormalListClickEvent;

    /// <summary>
    /// 初始化设置
    /// </summary>
    /// <param name="itemPrefabID">条目预制体id</param>
    public void PreInitialize(int itemPrefabID)
    {
        normalList.PreInitialize(itemPrefabID);
        // Each call adds another subscription, so calling PreInitialize twice would forward every
        // click twice.
        normalList.ChangeEvent += NormalListClickEventHandler;

    }

    public void RefreshContent(PkgData.AvatarPartDefData data, PkgCS.AvatarPartType partType, int selectedPart, Character character, ListView<AvatarItemData> list)
    {
        normalList.RefreshContent(data, partType, selectedPart, character, list);
    }

    public void RefreshContent()
    {
        normalList.RefreshContent();
    }

    //点击效果
    void NormalListClickEventHandler(AvatarItemData Item)
    {

        // With no subscribers the click is dropped.
        if (NormalListClickEvent != null)
        {
            NormalListClickEvent(Item);
        }

    }
}
