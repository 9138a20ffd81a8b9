/*
 * Drives the role customization screen. On the first pre-initialization it wires the close,
 * confirm and random-name buttons and instantiates the avatar customization panel under this
 * control. The panel's FocusEvent starts a focus ramp that Update feeds to the choose-role scene.
 * RefreshData stores the character and avatar that CreateRole later sends, so it has to run before
 * a role is created. Confirm either returns to the previous view or, for a new role, filters the
 * typed name and opens an OK/Cancel box with CreateRole as its callback; mCreatingRole blocks
 * repeated requests until OnNameRepeat clears it.
 */
using System;
using UnityEngine;
using Assets.Scripts.Common;

public class UIRoleCustomControl : UIBaseControl
{
    /// <summary>
    /// Focus progress gained per second; at 2 the ramp from 0 to 1 lasts about half a second.
    /// </summary>
    private const float FOCUS_SPEED = 2.0f; // 聚焦速度
    
    public delegate void RoleCustomEvent(bool bIsCreateRole);
    public delegate void CreateRoleEvent();

    /// <summary>
    /// Both callbacks receive whether ChooseRoleManager's current view is Create at the moment they
    /// fire.
    /// </summary>
    public RoleCustomEvent onBackLastControl;
    public RoleCustomEvent onConfirm;

    public GameObject closeButton;
    public GameObject confirmButton;

    public string avtCustomPanelPrefabPath;

    [HideInInspector]
    public UIAvatarCustomPanel avtCustomPanel = null;

    public UIInput nameInput;
    
    Avatar mAvatar;
    Character mCharacter;

    public GameObject randomNameButton;

    public float stretchEndSize = 1.0f;
	public Vector3 stretchEndPosition;
	public UIStretchExtended modalStretch;
	string mLastUserInputName;
	bool mAutoChanging = false;
	public bool mCreatingRole = false;

    public UILabel mGongShouTips;

    bool mIsFocus = false;
    float mFocusValue = 0;

    /// <summary>
    /// 预初始化
    /// </summary>
    bool mIsPreInitialize = false;
    /// <summary>
    /// The mIsPreInitialize flag lets the body run once, so button listeners and the FocusEvent
    /// subscription are not added twice and only one panel is instantiated.
    /// </summary>
    protected override void OnPreInitialize()
    {
        if (!mIsPreInitialize)
        {
            base.OnPreInitialize();

            UIEventListener.Get(closeButton).onClick = BackLastControl;          // 关闭按钮事件
            UIEventListener.Get(confirmButton).onClick = Confirm;                // 确认按钮事件

            var loader = MonoSingleton<ResourceLoader>.GetInstance();
            var avtCustomPanelPrefab = loader.LoadObject(avtCustomPanelPrefabPath) as GameObject;
            // The panel prefab is loaded from avtCustomPanelPrefabPath and parented to this
            // control's transform.
            avtCustomPanel = UITools.Instantiate(avtCustomPanelPrefab, this.transform).GetComponent<UIAvatarCustomPanel>();
            avtCustomPanel.FocusEvent += FocusHandler;
            avtCustomPanel.PreInitialize();

            UIEventListener.Get(randomNameButton).onClick = RandomName;

            var newLocalName = MonoSingleton<Boot>.GetInstance().GetRandonName();

            // 长度限制
            if (!string.IsNullOrEmpty(newLocalName) && newLocalName.Length > 7)
            {
                // Keeps the first 7 characters, e.g. a 9-character name is cut to 7.
                newLocalName = newLocalName.Substring(0, 7);
            }
            // The field starts empty, so the player has to type a name or press the random-name
            // button.
            nameInput.value = string.Empty;  // 修改为空
            mIsPreInitialize = true;
        }
    }

    protected override void OnInitialize()
    {
        base.OnInitialize();
        
        Singleton<GameRecord>.GetInstance().RecordSpecialInfo(GameRecord.SpecialInfo.OpenCreateUI, 0, 0);
    }

	void OnInputChange()
	{
		// While mAutoChanging is set, changes are not filtered or remembered.
		if (mAutoChanging)
		{
			return;
		}
		// The filtered text is written back into the field and remembered in mLastUserInputName.
		mLastUserInputName = StringHelper.FilterString(nameInput.value);
		nameInput.value = mLastUserInputName;
	}

    void FocusHandler()
    {
        // Restarts the ramp at 0 and sends that start value to the scene at once, before the next
        // Update.
        mIsFocus = true;
        mFocusValue = 0;
        MonoSingleton<ChooseRoleManager>.GetInstance().chooseRoleScene.Focus(mFocusValue);
    }

    void Update()
    {
        if (mIsFocus)
        {
            // Example: at 30 frames per second each frame adds about 0.067, so after about 15
            // frames the value reaches 1; that last value, which can slightly exceed 1, is still
            // sent to the scene before the ramp stops.
            mFocusValue += Time.deltaTime * FOCUS_SPEED;
            if (mFocusValue >= 1)
            {
                mIsFocus = false;
            }
            MonoSingleton<ChooseRoleManager>.GetInstance().chooseRoleScene.Focus(mFocusValue); 
        }
    }

    protected override void OnIntializeRepeat()
    {
        // Stops any unfinished focus ramp before the panel is shown again.
        mIsFocus = false;

        SwitchPanel(avtCustomPanel);
    }

    protected override void OnControlDisable()
    {
        avtCustomPanel.Reset();
    }

    public void RefreshData(Character character, Avatar avatar)
    {
        avtCustomPanel.RefreshData(character, avatar, true);

        mAvatar = avatar;
        mCharacter = character;

        // The tips label is shown only for TYPE_RANGER characters and hidden for all others; a
        // null label is skipped in both cases.
        if (mCharacter.ProfessionType == PkgData.CharacterProfessionType.TYPE_RANGER)
        {
            if (mGongShouTips != null)
            {
                mGongShouTips.text = Localization.instance.Get("SAGITTARY_Special_Tips");
                mGongShouTips.gameObject.SetActive(true);
            }
        }
        else
        {
            if (mGongShouTips != null)
                mGongShouTips.gameObject.SetActive(false);
        }
    }

    public void Confirm(GameObject go)
    {
        // When the previous view was Choose, confirming leaves this screen instead of creating a
        // role.
        if (MonoSingleton<ChooseRoleManager>.GetInstance().lastViewType == ChooseRoleManager.ViewType.Choose)
        {
				if (onConfirm != null)
				{
					// This flag is read before ChangeViewType, while the one below is read after
					// it, so the two callbacks can receive different values.
					bool bIsCreateRole = (MonoSingleton<ChooseRoleManager>.GetInstance().currentViewType == ChooseRoleManager.ViewType.Create);
					onConfirm.Invoke(bIsCreateRole);
				}

            MonoSingleton<ChooseRoleManager>.GetInstance().ChangeViewType(MonoSingleton<ChooseRoleManager>.GetInstance().lastViewType);

            if (onBackLastControl != null)
            {
                 bool bIsCreateRole = (MonoSingleton<ChooseRoleManager>.GetInstance().currentViewType == ChooseRoleManager.ViewType.Create);
                 onBackLastControl.Invoke(bIsCreateRole);
            }
        }
        else
        {
            // An empty name shows the CreateRoleNoName message and stops here, before any voice or
            // confirmation box.
            if (nameInput.value == null || nameInput.value == string.Empty)
            {
                nameInput.value = string.Empty;
                MonoSingleton<UICommonManager>.GetInstance().messageBoxControl.ShowMessage(Localization.instance.Get("CreateRoleNoName"));

                return;
            }

            Singleton<FMODSoundManager>.GetInstance().PlayConfirmEnterGameVoice(mCharacter);

            // The name shown in the confirmation text is the filtered one, and the field is
            // updated to match.
            mLastUserInputName = StringHelper.FilterString(nameInput.value);
            nameInput.value = mLastUserInputName;

            MonoSingleton<UICommonManager>.GetInstance().messageBoxControl.ShowMessage(Localization.instance.Get("CreateRoleConfirm", mLastUserInputName), UIMessageBox.Type.OKCancel, CreateRole);
        }
    }

	public void OnNameRepeat()
	{
        // Clearing the flag lets a later confirmation reach CreateRole again.
        mCreatingRole = false;

		if (!string.IsNullOrEmpty(mLastUserInputName) &&
			mLastUserInputName.Length > nameInput.characterLimit)
		{
			return;
		}

		mAutoChanging = true;
		mAutoChanging = false;
	}

    void CreateRole(UIMessageBox mb)
    {
        // Ignores the callback while an earlier request is still marked in progress.
        if (mCreatingRole == true)
            return;

        if (MonoSingleton<ChooseRoleManager>.HasInstance())
        {
            // The flag is set before the request so a second confirmation during it returns early
            // above.
            mCreatingRole = true;

            if (MonoSingleton<ChooseRoleManager>.GetInstance().CreateRoleControl != null &&
                nameInput != null &&
                mAvatar != null &&
                mCharacter != null)
            {
                // The name is filtered again because the field may have changed after Confirm
                // filtered it.
                MonoSingleton<ChooseRoleManager>.GetInstance().CreateRoleControl.CreateRole(StringHelper.FilterString(nameInput.value), mAvatar.GetConfig(), mCharacter);
                Singleton<FMODSoundManager>.GetInstance().StopCurSound();
            }
        }
    }

    void RandomName(GameObject go)
    {
        nameInput.value = MonoSingleton<Boot>.GetInstance().GetRandonName();
    }

    void BackLastControl(GameObject go)
    {
        // Pre-initializes the previous view before switching to it; onBackLastControl then gets
        // the flag read after the switch.
        MonoSingleton<ChooseRoleManager>.GetInstance().PreInitializeViewType(MonoSingleton<ChooseRoleManager>.GetInstance().lastViewType);

        MonoSingleton<ChooseRoleManager>.GetInstance().ChangeViewType(MonoSingleton<ChooseRoleManager>.GetInstance().lastViewType);

        if (onBackLastControl != null)
        {
			bool bIsCreateRole = (MonoSingleton<ChooseRoleManager>.GetInstance().currentViewType == ChooseRoleManager.ViewType.Create);
            onBackLastControl.Invoke(bIsCreateRole);
        }

		// Avatar icon textures are released when leaving this screen.
		MonoSingleton<UIResourcesPool>.GetInstance().UnloadAvatorIconTexture();
    }

    void OnDestroy()
    {
    }
}
