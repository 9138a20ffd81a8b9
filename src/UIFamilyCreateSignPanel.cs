/*
 * The sign-up mode step. It offers either friends-only sign-up or open sign-up for all players,
 * and hands the chosen FAMILY_SIGN_WAY to onNextClick. Awake fills the static texts, binds the
 * buttons and subscribes to FamilyManager's sign-panel refresh event. Each refresh compares the
 * number of friends who have no family with the required member count and turns the friends-only
 * toggle on or off. Confirm goes ahead only once the manager's friend-load state has reached
 * FamilyLoad_NoFriend_Other.
 */
using Assets.Scripts.Common;
using PkgCS;
using UnityEngine;

public class UIFamilyCreateSignPanel : MonoBehaviour
{
    public delegate void CreateSignWay(FAMILY_SIGN_WAY signWay);
    public delegate void PrevBtnDelegate(FamilyCreatePanelType type);

    public UILabel friendOnlyTitle;
    public UILabel friendOnlyDetail;
    public UILabel AllTitle;
    public UILabel AllDetail;
    public UIEventListener confirmBtn;
    public UIEventListener cancelBtn;
    public UIToggle toggleOnlyFriend;
    public GameObject OnlyFriendCheckMark;
    public UIToggle toggleAll;

    public CreateSignWay onNextClick;
    public PrevBtnDelegate onPrevBtnClick;

    /// <summary>
    /// Holds the default enum value until one of the toggle callbacks sets it.
    /// </summary>
    FAMILY_SIGN_WAY signWay;
    int noFamilyFriendNum;
    byte needFriendNum;
    ushort signNeedLevel;

    private void Awake()
    {
        init();
        FamilyManager.GetInstance().familyRefreshSignPanelEvent += refreshHanler;
    }

    void init()
    {
        // If any of the four labels is missing the method stops early, so the confirm and cancel
        // buttons stay unbound.
        if (friendOnlyTitle == null || friendOnlyDetail == null || AllTitle == null || AllDetail == null)
        {
            ssLogger.LogError("UIFamilyCreateSignPanel init null item");
            return;
        }
        friendOnlyTitle.text = Localization.instance.Get("CREATE_FAMILY_FRIEND_ONLY");
        friendOnlyDetail.text = Localization.instance.Get("CREATE_FAMILY_FRIEND_LOADING");
        signNeedLevel = FamilyConstDataManager.GetInstance().createData.wSignMemberLevel;
        AllTitle.text = Localization.instance.Get("CREATE_FAMILY_ALL");
        AllDetail.text = Localization.instance.Get("CREATE_FAMILY_ALL_LEVEL", signNeedLevel);

        confirmBtn.onClick = OnConfirmHandler;
        cancelBtn.onClick = OnPrevHandler;
    }

    void refreshHanler()
    {
        if (friendOnlyTitle == null || friendOnlyDetail == null || AllTitle == null || AllDetail == null)
        {
            ssLogger.LogError("UIFamilyCreateSignPanel init null item");
            return;
        }

        noFamilyFriendNum = FamilyManager.GetInstance().GetNoFamilyFriendNum();
        needFriendNum = FamilyConstDataManager.GetInstance().createData.bSignMemberCount;

        // With too few friends, for example 3 against a required 5, the toggle is disabled and its
        // mark hidden. A click listener then explains why instead of selecting it.
        if (noFamilyFriendNum < needFriendNum)
        {
            toggleOnlyFriend.enabled = false;
            OnlyFriendCheckMark.SetActive(false);
            friendOnlyDetail.text = Localization.instance.Get("CREATE_FAMILY_FRIEND_ONLY_NOTENOUGH", noFamilyFriendNum, needFriendNum);
            //让只能现实文字提示
            UIEventListener.Get(toggleOnlyFriend.gameObject).onClick = OnOnlyFriendClick;
        }
        else
        {
            toggleOnlyFriend.enabled = true;
            OnlyFriendCheckMark.SetActive(true);
            // The listener set in the branch above stays on the toggle after it is enabled again,
            // and OnOnlyFriendClick then shows nothing because the count check fails.
            friendOnlyDetail.text = Localization.instance.Get("CREATE_FAMILY_FRIEND_ONLY_ENOUGH", signNeedLevel);
        }
    }

    void OnConfirmHandler(GameObject go)
    {
        // Until the friend load reaches this state, confirm only shows the loading tip and does
        // not go on.
        if (FamilyManager.GetInstance().loadFriendState == FamilyManager.FamilyLoadFriendStatus.FamilyLoad_NoFriend_Other)
        {
            if (onNextClick != null)
            {
                onNextClick(signWay);
            }
        }
        else
        {
            string tips = Localization.instance.Get("CREATE_FAMILY_FRIEND_LOADING");
            MonoSingleton<UICommonManager>.GetInstance().bubbleLoopTipsControl.ShowTips(tips, null);
        }

    }

    void OnPrevHandler(GameObject go)
    {
        if (onPrevBtnClick != null)
        {
            // Cancel on the sign step leads back to the name step.
            onPrevBtnClick(FamilyCreatePanelType.Name);
        }
    }

    void OnOnlyFriendClick(GameObject go)
    {
        //好友人数小的时候点击 弹出提示
        if (noFamilyFriendNum < needFriendNum)
        {
            string tips = Localization.instance.Get("CREATE_FAMILY_NOT_ENOUGH_FRIEND_ERROR");
            MonoSingleton<UICommonManager>.GetInstance().messageBoxControl.ShowMessage(tips);
        }
    }

    public void OnOnlyFriendChecked()
    {
        // Reads UIToggle.current, so it has to run from a toggle change callback. Only the toggle
        // being ticked changes signWay; unticking leaves the last choice.
        if (UIToggle.current.value)
        {
            signWay = FAMILY_SIGN_WAY.FAMILY_SIGN_WAY_FRIEND;
        }
    }

    public void OnAllPlayerChecked()
    {
        if (UIToggle.current.value)
        {
            signWay = FAMILY_SIGN_WAY.FAMILY_SIGN_WAY_NOAPPLY;
        }
    }

    void OnDestroy()
    {
        FamilyManager.GetInstance().familyRefreshSignPanelEvent -= refreshHanler;
    }
}
