/*
 * Runs the character select and create view. Awake loads a backdrop and lightmap under this object
 * that match the scene LOD. Start wires the create, choose and custom UI controls from
 * ChooseRoleManager, and finger input, to this component, then shows the current role. ChangeRole
 * removes the previous model and starts CreateActor, which locks the screen, builds either a
 * create-preview model from CreateRoleScene.roleData or a leader model from asset bundles, sets
 * the camera, and unlocks. roleGroupControl holds whichever UI control is active, and ChangeRole
 * reads the role from it, so switches must come first. LateUpdate clamps and applies the
 * finger-driven camera offset mCameraAdd.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Common;
using UnityEngine;

public class ChooseRoleScene : MonoBehaviour
{
    public GameObject roleContainer;

    /// <summary>
    /// Layers hit by the main-camera ray in CheckMouse when a finger goes down on a role model.
    /// </summary>
    public LayerMask roleLayer;

    /// <summary>
    /// Layers hit by the second ray from the UI camera; a hit here means a UI element covers the
    /// touch, so the role is not grabbed.
    /// </summary>
    public LayerMask uiLayer;

    /// <summary>
    /// Animation found under the role grabbed on finger down; MouseUpHandler plays "Win" on it for
    /// a tap.
    /// </summary>
    private Animation mCurrentAnimation;

    /// <summary>
    /// Model built by the latest CreateActor; ChangeRole destroys it before building the next one.
    /// </summary>
    private GameObject m_SelectedRole;

    /// <summary>
    /// Active UI control whose CurrentRole is shown; Start leaves it set to ChooseRoleControl, and
    /// the switch methods swap it between the choose and create controls.
    /// </summary>
    public UIRoleGroupControl roleGroupControl;

    private UIRoleCustomControl roleCustomControl;

    /// <summary>
    /// Multiplied by the horizontal finger delta and Time.deltaTime in CheckMouse; e.g. a 50 pixel
    /// move at 0.016 s turns the model by 50 * 0.8 * 0.016 = 0.64 degrees.
    /// </summary>
    public float roleRotateSpeed = 0.8f;

    /// <summary>
    /// Copied into CreateRoleScene in Start, together with roleAutoRotateDelayTime below, so the
    /// inspector values here control the preview spin.
    /// </summary>
    public float roleAutoRotateSpeed = 4f;

    public float roleAutoRotateDelayTime = 1f;

    public Transform cameraLookPoint;

    /// <summary>
    /// Camera pose captured in Awake, before anything moves the camera; ResetCameraTransform
    /// restores it.
    /// </summary>
    private Vector3 m_OriginalCameraPos;

    private Quaternion m_OriginalCameraRotation;

    private ChooseRoleManager m_ChooseRoleManager;

    /// <summary>
    /// Set in Awake to this component's own GameObject, which parents the LOD backdrop; CreateActor
    /// hides it for create previews and ChangeRole reactivates it.
    /// </summary>
    private GameObject m_OriginChooseRoleSceneBackGroundObject;

    /// <summary>
    /// Background from roleData, instantiated with a create preview and destroyed on the next
    /// ChangeRole.
    /// </summary>
    private GameObject m_CreateRoleSceneBackGroundObject;

    /// <summary>
    /// Object hit on finger down; while it is set, later updates of the same touch rotate it
    /// instead of moving the camera.
    /// </summary>
    private GameObject m_MouseClickedObject;

    private CreateRoleScene m_CreateRoleScene;

    /// <summary>
    /// Taken from this GameObject in OnEnable; turns pinch and vertical drag deltas into camera
    /// offset samples and may produce none.
    /// </summary>
    private TrackSampler mTrackSampler;

    public float mFingerMoveScale = 0.1f;

    /// <summary>
    /// The farthest and nearest transforms bound the camera: the box between their local positions
    /// is the allowed range of mCameraAdd.
    /// </summary>
    public Transform mCameraFarestTran;

    public Transform mCameraNearestTran;

    /// <summary>
    /// Camera offset from mCameraNearestTran's local position; input adds to it and
    /// CalculateTransform clamps it each frame.
    /// </summary>
    public Vector3 mCameraAdd = new Vector3(0f, 0f, 0f);

    /// <summary>
    /// True while CreateActor holds the screen lock, so OnDisable and OnDestroy can release a lock
    /// left by an interrupted load.
    /// </summary>
    private bool _creatingActor;

    public GameObject SelectedRole
    {
        get
        {
            return this.m_SelectedRole;
        }
    }

    /// <summary>
    /// CheckMouse ignores all touches while this is false.
    /// </summary>
    public bool EnableFinger { get; set; }

    private void Awake()
    {
        this.m_OriginalCameraPos = Camera.main.transform.position;
        this.m_OriginalCameraRotation = Camera.main.transform.rotation;
        this.m_OriginChooseRoleSceneBackGroundObject = base.gameObject;
        string lodSuffix = string.Empty;
        // SceneLOD 0 uses the base asset, 1 adds "_lod1", and 2 or 3 add "_lod2"; any other value
        // keeps the base asset. E.g. LOD 3 loads "ChooseRoleScene_1_lod2" and its lightmap
        // "ChooseRoleScene_1_lod2-0".
        if (QualityMgr.SceneLOD == 0)
        {
            lodSuffix = string.Empty;
        }
        else if (QualityMgr.SceneLOD == 1)
        {
            lodSuffix = "_lod1";
        }
        else if (QualityMgr.SceneLOD == 2 || QualityMgr.SceneLOD == 3)
        {
            lodSuffix = "_lod2";
        }
        string path = string.Format("ChooseRoleScene/ChooseRoleScene_1/ChooseRoleScene_1{0}", lodSuffix);
        GameObject original = MonoSingleton<ResourceLoader>.GetInstance().LoadObject(path) as GameObject;
        GameObject backdrop = UnityEngine.Object.Instantiate(original) as GameObject;
        if (null != backdrop)
        {
            // Setting parent keeps the world pose, so the prefab's local pose is saved first and
            // reapplied afterwards to place it relative to this object.
            Vector3 localPosition = backdrop.transform.localPosition;
            Vector3 localScale = backdrop.transform.localScale;
            Quaternion localRotation = backdrop.transform.localRotation;
            backdrop.transform.parent = base.transform;
            backdrop.transform.localPosition = localPosition;
            backdrop.transform.localRotation = localRotation;
            backdrop.transform.localScale = localScale;
        }
        // The lightmap uses the same LOD suffix as the backdrop and is passed to
        // Boot.ChangeLightMap as a one-element array.
        Texture2D[] lightMapTextures = new Texture2D[1];
        string lightMapPath = string.Format("ChooseRoleScene/ChooseRoleScene_1/ChooseRoleScene_1{0}-0", lodSuffix);
        lightMapTextures[0] = (MonoSingleton<ResourceLoader>.GetInstance().LoadObject(lightMapPath) as Texture2D);
        MonoSingleton<Boot>.GetInstance().ChangeLightMap(lightMapTextures, false);
    }

    private void OnDestroy()
    {
        // Removes the handlers Start added; removing the PinchMove delegate when it was never
        // added does nothing.
        if (null != Singleton<FingerInputManager>.GetInstance().Gesture)
        {
            Singleton<FingerInputManager>.GetInstance().Gesture.OnFingersUpdated -= new FingerGesture.FingersUpdatedEventDelegate(this.FingersUpdatedHandler);
        }
        FingerInputManager.OnPinchMove -= new FingerInputManager.PinchMoveEventHandler(this.PinchMove);
        if (this.m_CreateRoleScene != null)
        {
            UnityEngine.Object.Destroy(this.m_CreateRoleScene.gameObject);
        }
        if (MonoSingleton<ChooseRoleManager>.HasInstance())
        {
            MonoSingleton<ChooseRoleManager>.GetInstance().DestroySelf();
        }
        // Releases a screen lock held by a CreateActor that did not finish.
        if (this._creatingActor)
        {
            this._creatingActor = false;
            MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen(false);
        }
    }

    private void Start()
    {
        GameObject createRoleSceneObject = GameObject.Find("CreateRoleScene");
        if (null != createRoleSceneObject)
        {
            this.m_CreateRoleScene = createRoleSceneObject.GetComponent<CreateRoleScene>();
        }
        if (null != this.m_CreateRoleScene)
        {
            // Pushes this scene's auto-rotate settings into the create scene before any preview
            // model is spun.
            this.m_CreateRoleScene.roleAutoRotateDelayTime = this.roleAutoRotateDelayTime;
            this.m_CreateRoleScene.roleAutoRotateSpeed = this.roleAutoRotateSpeed;
        }
        this.m_ChooseRoleManager = MonoSingleton<ChooseRoleManager>.GetInstance();
        // Wires the create control first and the choose control second, so roleGroupControl ends
        // on ChooseRoleControl and the first ChangeRole(false) shows an existing role.
        this.roleGroupControl = this.m_ChooseRoleManager.CreateRoleControl;
        ((UICreateRoleControl)this.roleGroupControl).onBackChooseRole += new UICreateRoleControl.CreateRoleEvent(this.BackChooseRole);
        ((UICreateRoleControl)this.roleGroupControl).onSwitchCustomControl = new UICreateRoleControl.CreateRoleEvent(this.SwitchRoleCustonControl);
        // Refresh and role-change events from both controls call ChangeRole, whose flag picks
        // create preview or existing role.
        this.roleGroupControl.onChangeCurrentRole += new UIRoleGroupControl.UIRoleGroupEvent(this.ChangeRole);
        this.roleGroupControl.onRefresh += new UIRoleGroupControl.UIRoleGroupEvent(this.ChangeRole);
        ((UICreateRoleControl)this.roleGroupControl).onChangeAvatarSuit += new UICreateRoleControl.RoleChangeAvatarSuit(this.ChangeAvatarSuit);
        this.roleGroupControl = this.m_ChooseRoleManager.ChooseRoleControl;
        ((UIChooseRoleControl)this.roleGroupControl).onSwitchCreateRoleControl = new UIChooseRoleControl.ChooseRoleEvent(this.SwitchCreateRoleControl);
        this.roleGroupControl.onChangeCurrentRole += new UIRoleGroupControl.UIRoleGroupEvent(this.ChangeRole);
        this.roleGroupControl.onRefresh += new UIRoleGroupControl.UIRoleGroupEvent(this.ChangeRole);
        // Confirming in the custom control copies the edited avatar into the role data; going back
        // rebuilds the model from the role data.
        this.roleCustomControl = this.m_ChooseRoleManager.RoleCustomControl;
        this.roleCustomControl.onConfirm += new UIRoleCustomControl.RoleCustomEvent(this.ConfirmCustomRole);
        this.roleCustomControl.onBackLastControl += new UIRoleCustomControl.RoleCustomEvent(this.ChangeRole);
        Singleton<FingerInputManager>.GetInstance().Initialize();
        if (null != Singleton<FingerInputManager>.GetInstance().Gesture)
        {
            Singleton<FingerInputManager>.GetInstance().Gesture.OnFingersUpdated += new FingerGesture.FingersUpdatedEventDelegate(this.FingersUpdatedHandler);
            FingerInputManager.OnPinchMove += new FingerInputManager.PinchMoveEventHandler(this.PinchMove);
        }
        // Builds the first model and places the camera right away, before the first LateUpdate.
        this.ChangeRole(false);
        this.CalculateTransform();
    }

    private void LateUpdate()
    {
        // Runs after the frame's input has changed mCameraAdd, so the clamped offset is applied
        // once per frame.
        this.CalculateTransform();
    }

    private void OnEnable()
    {
        if (MonoSingleton<Boot>.GetInstance().bPrintLog)
        {
            ssLogger.Log("OnEnable ChooseRoleScene");
        }
        this.mTrackSampler = base.gameObject.GetComponent<TrackSampler>();
    }

    private void OnDisable()
    {
        if (MonoSingleton<Boot>.GetInstance().bPrintLog)
        {
            ssLogger.Log("OnDisable ChooseRoleScene");
        }
        // Dropped here and fetched again in OnEnable, so PinchMove and CheckMouse stop sampling
        // while disabled.
        if (null != this.mTrackSampler)
        {
            this.mTrackSampler = null;
        }
        if (this._creatingActor)
        {
            this._creatingActor = false;
            MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen(false);
        }
    }

    /// <summary>
    /// Pulls the camera offset toward the nearest point: value 1 sets mCameraAdd to zero, 0.5
    /// halves it, 0 leaves it; inputs outside 0..1 are clamped.
    /// </summary>
    public void Focus(float value)
    {
        value = Mathf.Clamp01(value);
        this.mCameraAdd = Vector3.Lerp(this.mCameraAdd, Vector3.zero, value);
    }

    private void CalculateTransform()
    {
        if (null == Camera.main)
        {
            return;
        }
        // The allowed range on each axis runs from zero to (farthest - nearest), whichever way
        // that difference points.
        Vector3 localPosition = this.mCameraFarestTran.localPosition;
        Vector3 range = localPosition - this.mCameraNearestTran.localPosition;
        float[] rangeAxes = new float[]
        {
            range.x,
            range.y,
            range.z
        };
        float[] offsetAxes = new float[]
        {
            this.mCameraAdd.x,
            this.mCameraAdd.y,
            this.mCameraAdd.z
        };
        // For a negative range the offset is clamped into [range, 0], otherwise into [0, range].
        // E.g. range z = -4: an offset of 1 becomes 0 and -6 becomes -4; range x = 3: an offset of
        // 5 becomes 3.
        for (int i = 0; i < 3; i++)
        {
            if (rangeAxes[i] < 0f)
            {
                if (offsetAxes[i] > 0f)
                {
                    offsetAxes[i] = 0f;
                }
                else if (offsetAxes[i] < rangeAxes[i])
                {
                    offsetAxes[i] = rangeAxes[i];
                }
            }
            else if (offsetAxes[i] < 0f)
            {
                offsetAxes[i] = 0f;
            }
            else if (offsetAxes[i] > rangeAxes[i])
            {
                offsetAxes[i] = rangeAxes[i];
            }
        }
        this.mCameraAdd.x = offsetAxes[0];
        this.mCameraAdd.y = offsetAxes[1];
        this.mCameraAdd.z = offsetAxes[2];
        // Position is set in the camera's local space; listeners get false here on every call,
        // while ResetCameraTransform sends true.
        Camera.main.transform.localPosition = this.mCameraNearestTran.localPosition + this.mCameraAdd;
        if (this.CameraChangeEvent != null)
        {
            this.CameraChangeEvent(false);
        }
    }

    private void ConfirmCustomRole(bool bIsCreateRole)
    {
        // The flag is ignored; confirming copies the displayed model's avatar config into the
        // current role.
        this.UpdateRoleSerializeInfo();
    }

    private void BackChooseRole()
    {
        // Switches control before ChangeRole so the rebuilt model is the choose control's current
        // role, then restores the camera pose from Awake.
        this.SwitchToChooseRoleControl();
        this.ChangeRole(false);
        this.ResetCameraTransform();
    }

    private void SwitchRoleCustonControl()
    {
        this.ChangeRole(false);
    }

    public void SwitchToChooseRoleControl()
    {
        this.roleGroupControl = this.m_ChooseRoleManager.ChooseRoleControl;
    }

    private void SwitchCreateRoleControl()
    {
        // Swapped before ChangeRole(true) so CurrentRole comes from the create control.
        this.roleGroupControl = this.m_ChooseRoleManager.CreateRoleControl;
        this.ChangeRole(true);
    }

    private void ChangeRole(bool isCreateRole)
    {
        // Removes the previous model and create background and shows the backdrop again before a
        // new actor is built.
        if (this.m_SelectedRole != null)
        {
            UnityEngine.Object.Destroy(this.m_SelectedRole);
            this.m_SelectedRole = null;
        }
        if (this.m_CreateRoleSceneBackGroundObject != null)
        {
            UnityEngine.Object.Destroy(this.m_CreateRoleSceneBackGroundObject);
            this.m_CreateRoleSceneBackGroundObject = null;
        }
        if (this.m_OriginChooseRoleSceneBackGroundObject != null)
        {
            this.m_OriginChooseRoleSceneBackGroundObject.SetActive(true);
        }
        // With no current role nothing is built and the scene stays empty.
        if (this.roleGroupControl.CurrentRole != null)
        {
            bool showCustomAvt = false;
            if (!isCreateRole)
            {
                // Converts page and in-page index to a global leader index; e.g. page 2, 4 roles
                // per page and index 1 gives (2 - 1) * 4 + 1 = 5.
                Character leader = MonoSingleton<LeaderCharacterManager>.GetInstance().GetLeader((this.roleGroupControl.CurrentPage - 1) * this.roleGroupControl.rolesMaxPerPage + this.roleGroupControl.CurrentRoleIndex);
                if (leader != null)
                {
                    showCustomAvt = leader.showAvt;
                }
            }
            base.StartCoroutine(this.CreateActor(this.roleGroupControl.CurrentRole, isCreateRole, showCustomAvt));
        }
    }

    private IEnumerator CreateActor(MainRoleSerialize.MainRole mainRole, bool isCreateRole, bool showCustomAvt)
    {
        // Locks the screen before any work; each path that leaves the coroutine normally clears
        // _creatingActor and unlocks.
        this._creatingActor = true;
        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.LockScreen(UIScreenLockControl.LockType.FakeBlack, string.Empty, false);
        if (mainRole == null)
        {
            if (MonoSingleton<Boot>.GetInstance().bPrintLog)
            {
                ssLogger.LogError("当前角色为空");
            }
            this._creatingActor = false;
            MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen(false);
        }
        else
        {
            if (this.m_CreateRoleScene == null)
            {
                this._creatingActor = false;
                MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen(false);
            }
            else
            {
                // Stops any running auto-rotation; a collider on the new model becomes the target
                // again below.
                this.m_CreateRoleScene.isFingerControl = false;
                this.m_CreateRoleScene.autoRotationGameObject = null;
                string rolePrefabPath;
                if (isCreateRole)
                {
                    if (this.m_OriginChooseRoleSceneBackGroundObject != null)
                    {
                        this.m_OriginChooseRoleSceneBackGroundObject.SetActive(false);
                    }
                    // In create mode the path is only a name, matched against the names of the
                    // roleData prefabs.
                    rolePrefabPath = string.Format("{0}", mainRole.createModleName);
                }
                else
                {
                    this.ResetCameraTransform();
                    if (this.m_OriginChooseRoleSceneBackGroundObject != null)
                    {
                        this.m_OriginChooseRoleSceneBackGroundObject.SetActive(true);
                    }
                    // Existing roles load from a prefab path whose assets come from the player
                    // bundle and its "_anim" bundle, named in the character data.
                    rolePrefabPath = string.Format("Prefabs/Entity/{0}/Actor", mainRole.PrefabName);
                    PkgData.CharacterData charData = Singleton<CharacterDataManager>.GetInstance().GetCharacterData(mainRole.CharacterID);
                    // Without character data the bundle name is unknown, so the coroutine unlocks
                    // and stops.
                    if (charData == null)
                    {
                        this._creatingActor = false;
                        MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen(false);
                        yield break;
                    }
                    string bundleName = StringHelper.BytesToString(charData.szAssetBundle);
                    // Each bundle is loaded only if not already loaded, and the coroutine waits
                    // for each load before the model is built.
                    if (!MonoSingleton<BundleMgr>.GetInstance().IsBundleLoaded(EBundleType.EBundlePlayer, bundleName, true))
                    {
                        yield return base.StartCoroutine(MonoSingleton<BundleMgr>.GetInstance().LoadBundleCoroutine(EBundleType.EBundlePlayer, bundleName, ELoadBundleType.Resource, null, null));
                    }
                    if (!MonoSingleton<BundleMgr>.GetInstance().IsBundleLoaded(EBundleType.EBundlePlayerAnim, bundleName + "_anim", true))
                    {
                        yield return base.StartCoroutine(MonoSingleton<BundleMgr>.GetInstance().LoadBundleCoroutine(EBundleType.EBundlePlayerAnim, bundleName + "_anim", ELoadBundleType.Resource, null, null));
                    }
                }
                GameObject selectedRole = null;
                // Reset to 0 for create previews; for existing roles it is set from avatar slot 8
                // before the wing override below.
                FamilyWingDisplayMgr.orgCloakPartId = 0;
                if (isCreateRole)
                {
                    int count = 0;
                    // Uses the first roleData entry whose role name equals the path; if none
                    // matches, selectedRole stays null and the coroutine goes on to the camera
                    // setup.
                    if (null != this.m_CreateRoleScene && this.m_CreateRoleScene.roleData != null)
                    {
                        count = this.m_CreateRoleScene.roleData.Length;
                        for (int i = 0; i < count; i++)
                        {
                            if (this.m_CreateRoleScene.roleData[i] != null)
                            {
                                if (null != this.m_CreateRoleScene.roleData[i].role)
                                {
                                    if (this.m_CreateRoleScene.roleData[i].role.name == rolePrefabPath)
                                    {
                                        selectedRole = (UnityEngine.Object.Instantiate(this.m_CreateRoleScene.roleData[i].role) as GameObject);
                                        if (selectedRole == null)
                                        {
                                            if (MonoSingleton<Boot>.GetInstance().bPrintLog)
                                            {
                                                ssLogger.LogError("没有找到名字为" + rolePrefabPath + "的角色对象");
                                            }
                                            this._creatingActor = false;
                                            MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen(false);
                                            yield break;
                                        }
                                        this.m_CreateRoleSceneBackGroundObject = (UnityEngine.Object.Instantiate(this.m_CreateRoleScene.roleData[i].background) as GameObject);
                                        if (this.m_CreateRoleSceneBackGroundObject == null)
                                        {
                                            if (MonoSingleton<Boot>.GetInstance().bPrintLog)
                                            {
                                                ssLogger.LogError("没有找到名字为" + this.m_CreateRoleScene.roleData[i].background.name + "的角色对应背景");
                                            }
                                            this._creatingActor = false;
                                            MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen(false);
                                            yield break;
                                        }
                                        selectedRole.SetActive(true);
                                        // The first collider under the preview model becomes what
                                        // CreateRoleScene spins when no finger is on it.
                                        Collider roleCollider = selectedRole.GetComponentInChildren<Collider>();
                                        if (null != roleCollider)
                                        {
                                            this.m_CreateRoleScene.autoRotationGameObject = roleCollider.gameObject;
                                        }
                                        this.m_CreateRoleSceneBackGroundObject.SetActive(true);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    FamilyWingDisplayMgr.orgCloakPartId = mainRole.avtInfo.Config[8].partID;
                    // When the family wing is shown, avatar slot 8 is set to the performance id of
                    // the first wing config whose rank equals the wing quality, or 0 if none
                    // matches; this writes into the role data itself.
                    if (mainRole.familyWingQuality > 0u && mainRole.isShowFamilyWing > 0)
                    {
                        PkgData.WingsMainData[] mainConf = Singleton<FamilyWingDataLoader>.GetInstance().GetMainDataConfigs();
                        ushort wingId = 0;
                        for (int i = 0; i < mainConf.Length; i++)
                        {
                            if (mainConf[i] != null && mainConf[i].dwRank == mainRole.familyWingQuality)
                            {
                                wingId = (ushort)mainConf[i].dwPerformance;
                                break;
                            }
                        }
                        if (mainRole.avtInfo.Config[8] != null && mainRole.avtInfo.Config[8].partID != wingId)
                        {
                            mainRole.avtInfo.Config[8].partID = wingId;
                        }
                    }
                    selectedRole = CharacterMeshTools.CreateLeaderGO((ushort)mainRole.CharacterID, mainRole.avtInfo, rolePrefabPath, mainRole.RolePhase, "Idle", 5, true, mainRole.UseJuexingAvt());
                    MonoSingleton<LeaderCharacterManager>.GetInstance().leaderGO = selectedRole;
                    // Puts the leader model at the container's origin with unit scale, turned 180
                    // degrees about y.
                    if (null != selectedRole && null != this.roleContainer)
                    {
                        selectedRole.transform.parent = this.roleContainer.transform;
                        selectedRole.transform.localScale = Vector3.one;
                        selectedRole.transform.localPosition = Vector3.zero;
                        selectedRole.transform.localRotation = Quaternion.Euler(Vector3.zero);
                        selectedRole.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
                        this.roleContainer.SetActive(true);
                    }
                }
                if (isCreateRole)
                {
                    if (null != Camera.main)
                    {
                        CameraTweenHelper tweenHelper = Camera.main.GetComponent<CameraTweenHelper>();
                        if (tweenHelper != null)
                        {
                            UnityEngine.Object.Destroy(tweenHelper);
                        }
                        tweenHelper = Camera.main.gameObject.AddComponent<CameraTweenHelper>();
                        // Fourteen ';'-separated floats: start position xyz, start rotation xyzw,
                        // end position xyz, end rotation xyzw; fewer entries or a non-numeric
                        // entry makes this code throw.
                        string[] paramArray = mainRole.createSceneCameraParam.Split(new char[]
                        {
                            ';'
                        });
                        if (paramArray != null && null != tweenHelper)
                        {
                            tweenHelper.StartPosition.x = float.Parse(paramArray[0]);
                            tweenHelper.StartPosition.y = float.Parse(paramArray[1]);
                            tweenHelper.StartPosition.z = float.Parse(paramArray[2]);
                            tweenHelper.StartRotation.x = float.Parse(paramArray[3]);
                            tweenHelper.StartRotation.y = float.Parse(paramArray[4]);
                            tweenHelper.StartRotation.z = float.Parse(paramArray[5]);
                            tweenHelper.StartRotation.w = float.Parse(paramArray[6]);
                            tweenHelper.EndPosition.x = float.Parse(paramArray[7]);
                            tweenHelper.EndPosition.y = float.Parse(paramArray[8]);
                            tweenHelper.EndPosition.z = float.Parse(paramArray[9]);
                            tweenHelper.EndRotation.x = float.Parse(paramArray[10]);
                            tweenHelper.EndRotation.y = float.Parse(paramArray[11]);
                            tweenHelper.EndRotation.z = float.Parse(paramArray[12]);
                            tweenHelper.EndRotation.w = float.Parse(paramArray[13]);
                            tweenHelper.ChangeCamera();
                        }
                    }
                }
                else
                {
                    if (null != Camera.main)
                    {
                        // Any tween from a create preview is removed and the camera goes back to
                        // the pose from Awake.
                        CameraTweenHelper tweenHelper = Camera.main.GetComponent<CameraTweenHelper>();
                        if (tweenHelper != null)
                        {
                            UnityEngine.Object.Destroy(tweenHelper);
                        }
                    }
                    this.ResetCameraTransform();
                }
                this.m_SelectedRole = selectedRole;
                // In the Custom view the custom control is refreshed with a new Character for this
                // role and the Avatar of the model just built.
                if (MonoSingleton<ChooseRoleManager>.GetInstance().currentViewType == ChooseRoleManager.ViewType.Custom)
                {
                    Character character = MonoSingleton<CharacterManager>.GetInstance().CreateCharacter(mainRole.CharacterID, 1u, 0u, 1, null, 1u, 0u);
                    if (null != this.m_SelectedRole)
                    {
                        MonoSingleton<ChooseRoleManager>.GetInstance().RoleCustomControl.RefreshData(character, this.m_SelectedRole.GetComponentInChildren<Avatar>());
                    }
                }
                this._creatingActor = false;
                MonoSingleton<UICommonManager>.GetInstance().screenLockControl.UnlockScreen(false);
            }
        }
        yield break;
    }

    public void ResetCameraTransform()
    {
        if (Camera.main == null)
        {
            return;
        }
        // World-space pose restored; listeners get true to mark a reset, as opposed to the
        // per-frame false from CalculateTransform.
        Camera.main.transform.position = this.m_OriginalCameraPos;
        Camera.main.transform.rotation = this.m_OriginalCameraRotation;
        if (this.CameraChangeEvent != null)
        {
            this.CameraChangeEvent(true);
        }
    }

    /// <summary>
    /// Receives a suit index from the create control and passes it to the displayed model's Avatar.
    /// </summary>
    private void ChangeAvatarSuit(ushort index)
    {
        Avatar avatar = this.m_SelectedRole.GetComponentInChildren<Avatar>();
        if (null == avatar)
        {
            return;
        }
        avatar.ChnageSuit(index);
    }

    private void UpdateRoleSerializeInfo()
    {
        Avatar avatar = this.m_SelectedRole.GetComponentInChildren<Avatar>();
        if (null == avatar)
        {
            return;
        }
        if (null != this.roleGroupControl && this.roleGroupControl.CurrentRole != null)
        {
            if (this.roleGroupControl.CurrentRole.avtInfo != null)
            {
                if (this.roleGroupControl.CurrentRole.avtInfo.Config != null)
                {
                    // The role's whole avatar config is replaced by the model's, except slot 7,
                    // which keeps its earlier value.
                    Avatar.AvatarPartInfo avatarPartInfo = this.roleGroupControl.CurrentRole.avtInfo.Config[7];
                    this.roleGroupControl.CurrentRole.avtInfo.Config = avatar.GetConfig();
                    this.roleGroupControl.CurrentRole.avtInfo.Config[7] = avatarPartInfo;
                }
            }
        }
    }

    private void DestroyActor()
    {
        if (this.m_SelectedRole != null)
        {
            UnityEngine.Object.Destroy(this.m_SelectedRole);
        }
        // Also hides the container that holds leader models.
        this.roleContainer.SetActive(false);
    }

    private void FingersUpdatedHandler()
    {
        FingerList touches = Singleton<FingerInputManager>.GetInstance().Gesture.Touches;
        // Only single-touch updates reach CheckMouse; two-finger moves come in through PinchMove.
        if (touches != null && touches.Count == 1)
        {
            this.CheckMouse(touches[0]);
        }
    }

    private void PinchMove(Vector2 fingerPos1, Vector2 fingerPos2, float delta)
    {
        Vector3 sample = new Vector3();
        // The pinch delta becomes a camera offset only when the sampler returns a sample; the next
        // CalculateTransform clamps the sum.
        if (null != this.mTrackSampler && this.mTrackSampler.GetSampleValue(delta, ref sample))
        {
            this.mCameraAdd += sample;
        }
    }

    private void CheckMouse(Finger finger)
    {
        // A touch is ignored unless fingers are enabled and both the main and UI cameras exist.
        if (!this.EnableFinger || null == Camera.main || null == this.m_ChooseRoleManager.uiCamera)
        {
            return;
        }
        if (finger.Phase == FingerGesture.FingerPhase.FingerDown)
        {
            Ray ray = Camera.main.ScreenPointToRay(finger.Position);
            RaycastHit raycastHit;
            // A role is grabbed only if the ray within 20 units hits roleLayer, an Animation
            // exists under the hit collider, and the UI camera's ray hits nothing on uiLayer at
            // the touch point.
            if (Physics.Raycast(ray, out raycastHit, 20f, this.roleLayer))
            {
                Animation roleAnimation = raycastHit.collider.GetComponentInChildren<Animation>();
                if (roleAnimation)
                {
                    GameObject hitObject = raycastHit.collider.gameObject;
                    ray = this.m_ChooseRoleManager.uiCamera.ScreenPointToRay(finger.Position);
                    if (!Physics.Raycast(ray, out raycastHit, 20f, this.uiLayer))
                    {
                        this.m_MouseClickedObject = hitObject;
                        this.mCurrentAnimation = roleAnimation;
                        // MouseUpHandler is attached to this finger only, and it detaches itself.
                        finger.OnUp += new Finger.FingerEventDelegate(this.MouseUpHandler);
                    }
                }
            }
        }
        else if (this.m_MouseClickedObject)
        {
            // Horizontal drag turns the grabbed object about its local up axis; setting
            // isFingerControl stops auto-rotation and restarts its delay.
            this.m_MouseClickedObject.transform.Rotate(Vector3.up, -finger.DeltaPosition.x * this.roleRotateSpeed * Time.deltaTime);
            this.m_CreateRoleScene.isFingerControl = true;
        }
        else if (finger.Phase == FingerGesture.FingerPhase.FingerMove)
        {
            if (null != this.mTrackSampler)
            {
                Vector3 sample = new Vector3();
                // With nothing grabbed, vertical drag moves the camera offset through the sampler.
                if (this.mTrackSampler.GetSampleValue(finger.DeltaPosition.y, ref sample))
                {
                    this.mCameraAdd += sample;
                }
            }
        }
    }

    private void MouseUpHandler(Finger finger)
    {
        this.m_CreateRoleScene.isFingerControl = false;
        finger.OnUp -= new Finger.FingerEventDelegate(this.MouseUpHandler);
        if (this.mCurrentAnimation)
        {
            // In the Create view the grab is kept; elsewhere a tap, where the finger did not move
            // from its start, plays "Win" unless it is already playing, then queues "Idle".
            if (MonoSingleton<ChooseRoleManager>.GetInstance().currentViewType != ChooseRoleManager.ViewType.Create)
            {
                if (!this.mCurrentAnimation.IsPlaying("Win") && finger.DistanceFromStart == 0f)
                {
                    this.mCurrentAnimation.CrossFade("Win");
                    this.mCurrentAnimation.CrossFadeQueued("Idle");
                }
                this.mCurrentAnimation = null;
                this.m_MouseClickedObject = null;
            }
        }
    }

    /// <summary>
    /// Raised with true after the camera returns to its Awake pose and with false each time
    /// CalculateTransform applies the offset.
    /// </summary>
    public event ChooseRoleScene.ChooseRoleSceneDelegate CameraChangeEvent;

    public delegate void ChooseRoleSceneDelegate(bool value);
}
