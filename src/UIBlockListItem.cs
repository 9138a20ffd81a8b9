/*
 * One row of the block list. It shows a blocked player's portrait, name, level, profession and
 * fight power, and asks for confirmation before it requests removal of the block by openID and
 * code.
 */
using Assets.Scripts.Common;
using UnityEngine;

public class UIBlockListItem : MonoBehaviour
{
    public UICommSocialPlayerItem socialPlayerItem;
    public GameObject removeBtn;

    private Block _block;

    private void Start()
    {
        UIEventListener.Get(removeBtn).onClick = RemoveBtnClickHandler;
    }

    private void OnDisable()
    {
    }
    public void RefreshContent(Block block)
    {
        _block = block;
        SocialPlayerInfo info = new SocialPlayerInfo();
        // Fight power is shown divided by 10, so a stored 12340 displays as 1234.
        info.fightPower = _block.battlePower / 10;
        info.frameIconID = _block.faceFrameID;
        info.gameName = _block.roleName;
        info.portrait = _block.iconUrl;
        info.profession = (int)_block.profession;
        info.roleLevel = _block.level;
        socialPlayerItem.RefreshContent(info);
    }

    private void RemoveBtnClickHandler(GameObject go)
    {
        // Nothing is sent until the player confirms; cancelling does nothing.
        MonoSingleton<UICommonManager>.GetInstance().messageBoxControl.ShowMessage(Localization.instance.Get("IsDeleteBlockName"), RemoveBlockConfirm, RemoveBlockCancel);
    }

    private void RemoveBlockConfirm(UIMessageBox mb)
    {
        // No callback is passed, so this row does not redraw itself; any update comes through the
        // list control's handler for BlockManager's change event.
        BlockManager.GetInstance().RequestRemoveBlock(_block.openID, _block.code, null);
    }

    private void RemoveBlockCancel(UIMessageBox mb)
    {
    }
}
