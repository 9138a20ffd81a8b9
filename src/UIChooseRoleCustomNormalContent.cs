/*
 * Wraps a part list without colours, passing load and refresh calls down and re-raising its
 * ChangeEvent as NormalListClickEvent. PreInitialize must run once before RefreshContent, since
 * each call hooks the handler again.
 */
using UnityEngine;
using Assets.Scripts.Common;

public class UIChooseRoleCustomNormalContent : MonoBehaviour
{
    public UIChooseRoleCustomNormalList normalList;

    public delegate void NormalListClickDelegate(AvatarItemData data);

    public event NormalListClickDelegate NormalListClickEvent;

    public void PreInitialize(int itemPrefabID)
    {
        normalList.PreInitialize(itemPrefabID);
        normalList.ChangeEvent += NormalListClickEventHandler;
    }

    /// <summary>
    /// Refreshing also restores the list's highlight from selectedPart.
    /// </summary>
    public void RefreshContent(PkgData.AvatarPartDefData data, global::PkgCS.AvatarPartType partType, int selectedPart, Character character, ListView<AvatarItem> list)
    {
        normalList.RefreshContent(data, partType, selectedPart, character, list);
    }

    private void NormalListClickEventHandler(AvatarItemData data)
    {
        if (NormalListClickEvent != null)
        {
            NormalListClickEvent(data);
        }
    }
}
