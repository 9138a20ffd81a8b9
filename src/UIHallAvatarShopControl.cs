/*
 * Hosts the hall's avatar shop screen. It creates the shop panel once, loads the leader's bundles
 * behind a screen lock when enabled, then on Refresh prepares avatar assets and passes the leader
 * character and avatar to the panel. It records whether the character was showing its avatar on
 * entry, turns display on while the shop is open, and sends a hide request on disable if display
 * was off. Leaving checks for unsaved try-ons, restores the fight value if nothing was saved,
 * clears textures and avatar caches, and returns the hall to its default view. A panel event
 * starts a short focus animation that runs in Update.
 */
using Assets.Scripts.Common;
using UnityEngine;

public class UIHallAvatarShopControl : UIBaseControl
{

    /// <summary>
    /// Focus progress per second; at 2, the 0-to-1 animation takes about half a second.
    /// </summary>
    private const float FOCUS_SPEED = 2f;

    public GameObject closeButton;

    [HideInInspector]
    public UIAvatarShopPanel avtShopPanel;

    Avatar mAvatar;

    private Character mCharacter;
    bool mShowAvt = false;

    private string avtCustomPath = "UIPrefabs/Avatar/UIAvatarShopPanel";

    /// <summary>
    /// Bundle names collected while loading the leader's character and unloaded in OnDispose.
    /// </summary>
    private System.Collections.Generic.List<string> _avtBundleList;

    protected override void OnPreInitialize()
    {
        base.OnPreInitialize();

        UIEventListener.Get(closeButton).onClick = BackLastControl;

        // The panel is created and pre-initialized once here, and OnInitialize then switches to
        // it.
        avtShopPanel = UITools.Instantiate(avtCustomPath, transform, false, false, true).GetComponent<UIAvatarShopPanel>();
        avtShopPanel.RefreshAvtEvent += RefreshAvtHandler; 
        avtShopPanel.FocusEvent += FocusHandler;
        avtShopPanel.PreInitialize();
    }
     
    protected override void OnInitialize()
    {
        SwitchPanel(avtShopPanel);
    }

    protected override void OnIntializeRepeat()
    {
        // Entering the screen again stops any focus animation still running.
        mIsFocus = false;
    }

    protected override void OnControlEnable()
    {
        base.OnControlEnable();

        // The close button stays hidden until RefreshCoroutine finishes.
        closeButton.SetActive(false);
        StartCoroutine(PreProcessAvatarAsset());
    }

    System.Collections.IEnumerator PreProcessAvatarAsset()
    {
        // The screen stays locked while the leader's bundles load, and their names are collected
        // into a new _avtBundleList.
        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.LockScreen(UIScreenLockControl.LockType.NETWORK);
        _avtBundleList = new System.Collections.Generic.List<string>();
        yield return StartCoroutine(MonoSingleton<CharacterManager>.GetInstance().LoadCharacterBundle(MonoSingleton<LeaderCharacterManager>.GetInstance().LeaderCharacter, _avtBundleList));
        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen();
    }

    public override void Refresh()
    {
        StartCoroutine(RefreshCoroutine());
    }

    System.Collections.IEnumerator RefreshCoroutine()
    {
        // Asset preparation reuses the same bundle list. Data goes to the panel only if the object
        // is still active when loading ends, but the close button is shown either way.
        yield return StartCoroutine(MonoSingleton<AvatarMgr>.GetInstance().PreProcessAvatarAsset(MonoSingleton<LeaderCharacterManager>.GetInstance().LeaderCharacter, Deploy.DeployModifer.Instance.GetLeaderAvatar(), _avtBundleList));
        if (gameObject.activeInHierarchy)
        {
            RefreshData(MonoSingleton<LeaderCharacterManager>.GetInstance().LeaderCharacter);
        }

        closeButton.SetActive(true);
    }

    protected override void OnControlDisable()
    {
        if (!mShowAvt)
        {//关闭的时候如果是其他界面打开，就变成炫装模式
            // A false mShowAvt here means display was off on entry, so a hide request is sent to
            // restore that state.
            ShowAvt(0);
        }
        if (mCharacter != null)
        {
            mCharacter.showAvt = mShowAvt;
        }

        Avatar avt = Deploy.DeployModifer.Instance.GetLeaderAvatar();
        if (avt)
        {
            // The layer is read before UpdateAvt and reapplied to the whole hierarchy afterward,
            // so the rebuilt avatar ends up on the layer it had.
            int parentLayer = avt.transform.gameObject.layer;
            Character leaderInfo = MonoSingleton<LeaderCharacterManager>.GetInstance().LeaderCharacter;
            if (leaderInfo != null && leaderInfo.avtInfo != null)
            {
                // Rebuilds the leader avatar from the character's stored avtInfo config.
                avt.UpdateAvt(leaderInfo.avtInfo.Config, (uint)leaderInfo.Phase, false,leaderInfo.IsJuexingFinish());
            }
            NGUITools.SetLayer(avt.gameObject, parentLayer);
        }
    }

    /// <summary>
    /// 调整资产评分后 调整展示界面
    /// </summary>
    private bool mIsFocus = false;
    private float mFocusValue = 0;    
    void FocusHandler()
    { 
        mIsFocus = true;
        mFocusValue = 0;
        // Each trigger restarts the animation from 0.
        MonoSingleton<UIHallManager>.GetInstance().hallScene.ScaleFocus(mFocusValue);
    }
    void Update()
    {
        base.Update();

        if (mIsFocus)
        {
            // The last step can pass a value slightly above 1 (for example, 0.98 plus 0.04 gives
            // 1.02) before mIsFocus turns off.
            mFocusValue += Time.deltaTime * FOCUS_SPEED;
            if (mFocusValue >= 1) mIsFocus = false;
            MonoSingleton<UIHallManager>.GetInstance().hallScene.ScaleFocus(mFocusValue);
        }
    }

    /// <summary>
    /// 刷新模型层级
    /// </summary>
    void RefreshAvtHandler()
    {
        Avatar avt = Deploy.DeployModifer.Instance.GetLeaderAvatar();
        if (avt)
        {
            // Moves the whole leader avatar onto its parent's layer.
            int parentLayer = avt.transform.parent.gameObject.layer;
            NGUITools.SetLayer(avt.gameObject, parentLayer);
        }
    }

    /// <summary>
    /// 外部需要刷新时把数据传进来
    /// </summary>
    public void RefreshData(Character character)
    {
        // mCharacter must be set before CreateRole, because ShowAvt sends nothing while it is
        // null.
        mCharacter = character;
        CreateRole(character);
    }

    /// <summary>
    /// 显示展示用的炫装
    /// </summary>
    /// <param name="character"></param>
    private void CreateRole(Character character)
    {
        mShowAvt = character.showAvt;
        if (!mShowAvt)
        {
            MonoSingleton<UIHallManager>.GetInstance().hallScene.UpdateLeaderAvt();
            // ShowAvt() sets mShowAvt to true. It is then reset to false so OnControlDisable knows
            // display was off on entry, and the local flag is set to true to match the request.
            ShowAvt();
            mShowAvt = false;
            character.showAvt = true;
        }

        mAvatar = Deploy.DeployModifer.Instance.GetLeaderAvatar();
        avtShopPanel.RefreshData(character, mAvatar);
    }

    /// <summary>
    /// 返回的时候进行，退出返回，请先保存或确认  确定退出吗？x不必保存y
    /// </summary>
    /// <param name="go"></param>
    public void BackLastControl(GameObject go)
    {
        // A saved state goes straight to Back. Otherwise the warning box's OK calls Back with
        // m_IsSave false, and Cancel stays in the shop.
        if(avtShopPanel.CheckSave() == true)
        {
            m_IsSave = true;
            Back(null);
        }
        else
        {
            m_IsSave = false;
            MonoSingleton<UICommonManager>.GetInstance().messageBoxControl.ShowMessage(Localization.instance.Get("AvatarNoSaveAndQuit"), UIMessageBox.Type.OKCancel, Back);
        }
    }

    /// <summary>
    /// 显示隐藏炫装
    /// </summary>
    /// <param name="showFlag">Show flag.</param>
    public void ShowAvt(sbyte showFlag = 1)
    {
        //1：显示；0：隐藏
        PkgCS.CSPKG pkg = ssProtocolUtility.BuildCSPKG(PkgCS.CSCMDID.CMD_ROLE_SHOWAVATAR);

        PkgCS.CSRoleShowAvatarReq req = pkg.stBody.stCSRoleShowAvatarReq;

        // Without a character, nothing is sent and mShowAvt keeps its value.
        if (mCharacter != null)
        {
            req.ullRoleID = mCharacter.code;
            req.chShowFlag = showFlag;

            // mShowAvt is updated when the request is sent, not when the reply arrives;
            // ResponseAvtToggle only logs the outcome.
            mShowAvt = showFlag == 1 ? true : false;
            MonoSingleton<SSNetwork>.GetInstance().SendCSMsg(ref pkg, ResponseAvtToggle, false);
        }
    }

    private void ResponseAvtToggle(CSMsgResult result, PkgCS.CSPKG msg)
    {
        if (result == CSMsgResult.Success && msg != null && msg.stHead.dwCmd == (uint)PkgCS.CSCMDID.CMD_ROLE_SHOWAVATAR_RSP)
        {
            PkgCS.CSRoleShowAvatarRes rsp = msg.stBody.stCSRoleShowAvatarRes;
            if (rsp == null)
            {
                ssLogger.LogError("res is null");
                return;
            }
            ssLogger.Log(string.Format("cmd is {0}, result is {1}", msg.stHead.dwCmd, rsp.iResult));
            if (rsp.iResult == (int)PkgCS.ERROR_CODE.ERRCODE_SUCCESS)
            {
            }
            else
            {
                ssLogger.Log("切换炫装显示失败");
            }
        }
        else
        {
            ssLogger.LogError(string.Format("Network error, code:{0}", result));
        }
    }

    private bool m_IsSave;
    //从炫装店返回至炫装页面
    public void Back(UIMessageBox mb)
    {
        if (m_IsSave == false)
        {
            // Without a save, the fight value that includes try-ons is replaced by the value
            // stored without them.
            MonoSingleton<LeaderCharacterManager>.GetInstance().LeaderCharacter.totalFightValue = MonoSingleton<LeaderCharacterManager>.GetInstance().LeaderCharacter.m_totalFightValueWithoutTryOn;
        }

        //清除所有的Texture
        MonoSingleton<UIResourcesPool>.GetInstance().ClearAllTexture();

        //清除所有的炫装缓存
        MonoSingleton<AvatarMgr>.GetInstance().ClearAllAvatarAssets();

        MonoSingleton<UIHallManager>.GetInstance().ChangeViewType(UIHallManager.ViewType.Default);

    }

    /// <summary>
    /// 设置保存的状态
    /// </summary>
    /// <param name="value"></param>
    public void SetSaveState(bool value)
    {
        m_IsSave = value;
    }

    protected override void OnDispose()
    {
        if (avtShopPanel)
        {
            avtShopPanel.Dispose();
        }

        // Unloads the bundles collected on enable, then drops the list.
        BundleMgr.UnloadBundleList(_avtBundleList, false, true);
        _avtBundleList = null;

        if (Deploy.DeployModifer.Instance && Deploy.DeployModifer.Instance.GetLeaderAvatar())
        {
            MonoSingleton<AvatarMgr>.GetInstance().ClearAvatarAsset(Deploy.DeployModifer.Instance.GetLeaderAvatar().assetPath);
        }
        Resources.UnloadUnusedAssets();
    }

    public override void OnBack()
    {
        // With a message box open, Back only cancels it and returns; a second Back is needed to
        // leave.
        if (MonoSingleton<UICommonManager>.GetInstance().messageBoxControl != null && MonoSingleton<UICommonManager>.GetInstance().messageBoxControl.controlEnabled)
        {
            var messagebox = MonoSingleton<UICommonManager>.GetInstance().messageBoxControl.GetComponent<UIMessageBox>();
            if (messagebox != null)
            {
                messagebox.Cancel();
            }
            return;
        }

        // 处理炫装店页面
        if (MonoSingleton<UIHallManager>.GetInstance().shoppingCartControl != null && MonoSingleton<UIHallManager>.GetInstance().shoppingCartControl.controlEnabled)
        {
            // An open cart is closed first, which copies the cached end times back into its
            // entries.
            MonoSingleton<UIHallManager>.GetInstance().shoppingCartControl.GetComponent<UIAvatarShoppingCart>().CloseShoppingUI();
        }

        Debug.Log("avatarshop onback");

        BackLastControl(null);
        MonoSingleton<Boot>.GetInstance().CloseWindowFlag++;
    }
}
