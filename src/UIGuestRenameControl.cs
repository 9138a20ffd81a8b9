/*
 * Lets a guest player choose a new role name and sends it to the server as a change-guest-name
 * request. The typed name comes from nameInput, which the random-name button can also fill, and
 * every input change not made by the code itself is remembered as the user's own text. The server
 * reply leads to a player-list refresh on success, or to a tip or message box otherwise. On a
 * duplicate-name reply, dismissing the box calls OnNameRepeat, which appends random digits to the
 * remembered user text.
 */
using UnityEngine;
using Assets.Scripts.Common;
using PkgCS;

public class UIGuestRenameControl : UIBaseControl 
{
    public GameObject confirmButton;
    public UIInput nameInput;
    public GameObject randomNameButton;

    /// <summary>
    /// Last text typed by the user; writes made by the code are filtered out, so random suffixes
    /// never stack on each other.
    /// </summary>
    private string mLastUserInputName;
    /// <summary>
    /// True only while OnNameRepeat writes nameInput, so OnInputChange ignores that write.
    /// </summary>
    private bool mAutoChanging = false;

    protected override void OnPreInitialize()
    {
        UIEventListener.Get(confirmButton).onClick = Confirm;
        UIEventListener.Get(randomNameButton).onClick = RandomName;

        nameInput.value = string.Empty;

        nameInput.onChange.Add(new EventDelegate(OnInputChange));
    }

    public void Confirm(GameObject go)
    {
        // An empty name is rejected locally and no request is sent.
        if (string.IsNullOrEmpty(nameInput.value))
        {
            MonoSingleton<UICommonManager>.GetInstance().messageBoxControl.ShowMessage(Localization.instance.Get("CreateRoleNoName")); ;
            return;
        }

        CSPKG msg = ssProtocolUtility.BuildCSPKG(CSCMDID.CSCMDID_CHANGE_GUEST_NAME_REQ);
        var body = msg.stBody.stCSChangeGuestNameReq;
        // The name is sent as UTF-8 bytes.
        body.szRoleName = StringHelper.StringToUTF8Bytes(nameInput.value);
        MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref msg, GuestRenameRes, false);
    }

    private void GuestRenameRes(CSMsgResult result, CSPKG msg)
    {
        // A non-success result, a null message or an unexpected command id all fall through to the
        // error log below.
        if (result == CSMsgResult.Success && msg != null)
        {
            if (msg.stHead.dwCmd == (uint)CSCMDID.CSCMDID_CHANGE_GUEST_NAME_RES)
            {
                var body = msg.stBody.stCSChangeGuestNameRes;
                // Zero means the rename was accepted, and the player list is requested again.
                if (body.iResult == 0)
                {
                    Assets.Scripts.Common.Singleton<OnlineModule>.GetInstance().RequestPlayerList();
                }
                else if (body.iResult == (int)ERR_CHANGE_GUEST_NAME_RESULT.ERR_GUEST_MIGRATION_DUOLICATENAME)
                {
                    // The message box callback adds a numeric suffix to the user's name when the
                    // box is dismissed.
                    MonoSingleton<UICommonManager>.GetInstance().messageBoxControl.ShowMessage(Localization.instance.Get("ERR_GUEST_MIGRATION_DUOLICATENAME"), ConfirmRenameGuest);
                }
                else if (body.iResult == (int)ERR_CHANGE_GUEST_NAME_RESULT.ERR_GUEST_MIGRATION_SAMENAME)
                {
                    MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("UIChooseRoleControlNameError2"));
                }
                else if (body.iResult == (int)ERR_CHANGE_GUEST_NAME_RESULT.ERR_GUEST_MIGRATION_INVALIDNAME)
                {
                    MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(Localization.instance.Get("UIChooseRoleControlNameError3"));
                }
                else
                {
                    // Unknown codes show a generic text with the raw code appended.
                    MonoSingleton<UICommonManager>.GetInstance().messageBoxControl.ShowMessage(Localization.instance.Get("ERR_GUEST_MIGRATION") + body.iResult.ToString());
                }
                    
                return;
            }
        }
        ssLogger.LogError(string.Format("Network error, code:{0}", result));
    }

    private void ConfirmRenameGuest(UIMessageBox mb)
    {
        OnNameRepeat();
    }

    private void RandomName(GameObject go)
    {
        nameInput.value = MonoSingleton<Boot>.GetInstance().GetRandonName();
    }

    private void OnInputChange()
    {
        if (mAutoChanging)
            return;
        mLastUserInputName = nameInput.value;
    }

    public void OnNameRepeat()
    {
        // If there is no room left under the character limit, no suffix is added and the input
        // stays unchanged.
        if (mLastUserInputName.Length >= nameInput.characterLimit)
        {
            return;
        }

        // The free space limits the number of digits. Unity's integer Random.Range excludes its
        // maximum, so 9999 gives at most four digits. For example, with a limit of 12 and 10 typed
        // characters, 2 are free, the maximum is 99 and the suffix is 0 to 98.
        int surrplusChar = nameInput.characterLimit - mLastUserInputName.Length;
        int maxSurplus = 9999;
        if (surrplusChar == 3)
        {
            maxSurplus = 999;
        }
        else if (surrplusChar == 2)
        {
            maxSurplus = 99;
        }
        else if (surrplusChar == 1)
        {
            maxSurplus = 9;
        }

        string newName = string.Empty;
        // Rerolls until the result differs from what the box already shows, so the user sees a new
        // name.
        do 
        {
            newName = mLastUserInputName + Random.Range(0, maxSurplus);
        } while (nameInput.value == newName);

        // The guard set around this write keeps mLastUserInputName holding the user's own text.
        mAutoChanging = true;
        nameInput.value = newName;
        mAutoChanging = false;
    }
}
