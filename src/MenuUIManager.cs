/*
 * Runs the 3D main menu as a state machine: SetState hides the panel of the state being left,
 * shows the panel of the state entered, tweens the main camera and a shared weapon model with
 * iTween, and reports both steps to EnterFourParmState and ExitState listeners. CreateWeapon and
 * ShopCreateWeapon build or reuse that model, UpdateWeaponPartTransfrom finds its attachment
 * anchors, and UpdatePart fills them from the player's saved upgrade levels. Dialogs opened by
 * OpenDialog are listed in openDialogs and block the back key until RemoveDialog empties the list.
 * Update handles Escape through BackPreState, drag rotation in the 3D views, and polling for
 * finished timed upgrades.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scene singleton reached through SingletonUnity&lt;MenuUIManager&gt;.Instance. Several methods,
/// among them SetState, Start and PackageBuyOk, call CreateWeapon, RegisterShadow, RemoveDialog or
/// DestroyWeapon through that Instance rather than through this. Those calls act on this
/// component's weapon and dialog list only while the Instance is this same object.
/// </summary>
public class MenuUIManager : SingletonUnity<MenuUIManager>
{
    /// <summary>
    /// Used by UpdateFinger as a lerp factor together with Time.deltaTime. At 10 and 60 frames per
    /// second the factor is about 0.167, so each frame closes about a sixth of the remaining gap
    /// between the current and target angles. A higher value makes the model follow the drag more
    /// tightly.
    /// </summary>
    public float smoothOrbitSpeed = 10f;
    /// <summary>
    /// A Time.realtimeSinceStartup timestamp. The finished-upgrade dialog may open only once this
    /// moment has passed. UpdateWeaponWaitTimeOk sets it 2.5 seconds ahead, and Update pulls it up
    /// to the current time on every frame while the menu is blocked.
    /// </summary>
    private float updateDialogTime = 1f;
    /// <summary>
    /// The single weapon model shared by every screen. CreateWeapon and ShopCreateWeapon replace it
    /// when the table name changes and only move it when the name matches. DestroyWeapon destroys
    /// it and also clears currentWeaponTableName, so the next build instantiates a new model.
    /// </summary>
    private GameObject weaponObject;
    private GameObject mainCameraObject;
    /// <summary>
    /// The last type-7 dialog created by OpenDialog. It is kept so that PackageBuyOk can unregister
    /// and destroy it before showing the purchase result.
    /// </summary>
    private GameObject specialOfferTipsDialog;
    public UnityEngine.GameObject UIMainMenu;                                              //主界面
    public UnityEngine.GameObject UIShopMenu;                                              //商店界面
    public UnityEngine.GameObject UIShopWeaponShowMenu;                                    //武器展示界面
    public UnityEngine.GameObject UIShopWeaponUpgradeMenu;                                 //武器购买，升级界面
    public UnityEngine.GameObject UIShowMissionMenu;                                       //任务界面
    public UnityEngine.GameObject UIShowWeaponMenu;                                        //武器装备界面
    public UnityEngine.GameObject UIMainSelectMenu;                                        //任务主界面，关卡状态，复活方式
    public UnityEngine.GameObject UILoading;                                               //加载游戏界面
    public GameObject UISpecialOffersMenu;                                                 //特惠界面            
    public GameObject UISpecilaPackageInfoMenu;                                            //特惠信息
    public GameObject UIAchievementMenu;                                                   //成就界面
    public UnityEngine.Transform WeaponCameraTransform;                                    //武器前景摄像机
    public OutLine outLineCamera;                                                          //主ui 摄像机
    /// <summary>
    /// Invoked after a state's panel has been activated, with the arguments (newState, lastState,
    /// param1, param2). LoadingState, MainSelectState, NONE and UnknowState never reach it, because
    /// none of them has an entry case that calls ExternalEnterState.
    /// </summary>
    public Action<MenuUIManager.UIState, MenuUIManager.UIState, object, object> EnterFourParmState;
    /// <summary>
    /// Invoked with the state being left and a constant 0. Leaving MainMenuState, ShopMenuState or
    /// LoadingState never fires it. Leaving ShopShowWeaponState or SpecialOfferWeaponState for
    /// Show3DWeaponTwoState also skips it, because their panel stays up under the 3D view.
    /// </summary>
    public Action<MenuUIManager.UIState, int> ExitState;

    /// <summary>
    /// Dialog type numbers that are currently open. OpenDialog appends even when the type is
    /// already listed, AddDialog adds only when it is absent, and RemoveDialog removes one entry.
    /// BackPreState does nothing while the list is non-empty, and backButtonEnabled returns only
    /// when the list empties.
    /// </summary>
    private List<int> openDialogs = new List<int>();

    /// <summary>
    /// When this is 1, the next ShopCreateWeapon call only resets it to 0 and leaves the model, the
    /// camera and the shadow untouched. Entering ShopShowWeaponState or SpecialOfferWeaponState
    /// from outside the 3D view sets it to 0.
    /// </summary>
    private int skipShopCreate;
    /// <summary>
    /// Holds -1 while no touch drives the rotation. Otherwise it holds the fingerId of the one
    /// touch that started the drag on Android. Any other touches are ignored until that touch ends,
    /// is cancelled, or all touches are lifted.
    /// </summary>
    private int activeFingerId = -1;

    /// <summary>
    /// Gates both the Escape handling and the upgrade-dialog polling in Update. OpenDialog and
    /// SetEventDisEnable clear it. RemoveDialog sets it again once openDialogs is empty, and
    /// SetBackButtonEnable sets it directly.
    /// </summary>
    private bool backButtonEnabled = true;
    /// <summary>
    /// Stays false while the 3D view's entry tweens run. The oncomplete coroutine sets it to true
    /// after a 1 second delay, and only then does Update start calling SetTouchEvent and
    /// UpdateFinger.
    /// </summary>
    private bool weaponRotateEnabled;

    /// <summary>
    /// Orbit angles in degrees. currentYaw and currentPitch are the smoothed values written to the
    /// model, and the target angles move with the drag. basePitch is the pitch at entry, and
    /// targetPitch is kept within basePitch-15 to basePitch+25. weaponRoll keeps the model's entry
    /// z angle unchanged.
    /// </summary>
    private float currentYaw;
    private float currentPitch;
    private float weaponRoll;
    private float targetYaw;
    private float targetPitch;
    private float basePitch;
    /// <summary>
    /// Degrees of rotation per screen-scaled pixel of drag. yawSpeed applies to horizontal movement
    /// and pitchSpeed to vertical movement. At 0.5, a 20-pixel drag at scale 1 turns the target by
    /// 10 degrees.
    /// </summary>
    private float yawSpeed = 0.5f;
    private float pitchSpeed = 0.5f;

    /// <summary>
    /// The original attachment each slot had before its first upgrade. It is detached from the
    /// model and hidden so that UpdatePart can put it back when a level has no upgrade data.
    /// Because it sits outside the model's hierarchy, it is destroyed separately when the weapon
    /// changes.
    /// </summary>
    private UnityEngine.GameObject defaultMuzzlePart;
    private UnityEngine.GameObject defaultMagazinePart;
    private UnityEngine.GameObject defaultSightPart;
    private WeaponTableData currentWeaponData;
    private int storedValue;
    /// <summary>
    /// The upgrade level currently built on each slot. All three are reset to 0 whenever a fresh
    /// model is instantiated, so UpdatePart then rebuilds every slot whose saved level is not 0.
    /// </summary>
    private int muzzleLevel;
    private int sightLevel;
    private int magazineLevel;
    /// <summary>
    /// The pointer position from the last processed frame. On the mouse path, Vector2.zero is the
    /// marker for no drag in progress, so the first frame of a press only records positions and
    /// sets the targets.
    /// </summary>
    private UnityEngine.Vector2 lastPointerPosition = UnityEngine.Vector2.zero;
    private UnityEngine.Vector2 pointerDelta = UnityEngine.Vector2.zero;
    private UnityEngine.Vector2 pointerStartPosition = UnityEngine.Vector2.zero;

    private UnityEngine.Transform mainCameraTransform;
    private string currentWeaponTableName;
    private UnityEngine.GameObject toastDialog;
    /// <summary>
    /// The mission that the weapon screen checks requirements against. Start fills it from the
    /// level manager, and entering ShowWeaponState passes it to ShowMissionRequire.
    /// </summary>
    private LevelData levelData;

    /// <summary>
    /// Before Start calls SetState this holds the enum default, MainMenuState, because that member
    /// is first. The very first SetState therefore runs the MainMenuState exit step and hides
    /// UIMainMenu.
    /// </summary>
    private MenuUIManager.UIState currentState;
    /// <summary>
    /// Fixed world poses for the main camera and the model on each screen. weaponCameraPosition is
    /// only a working copy: GetCameraPosition rebuilds it from shopCameraPosition each time it
    /// runs.
    /// </summary>
    private UnityEngine.Vector3 showWeaponCameraPosition = new UnityEngine.Vector3(-3.232259f, 1.231f, 2.015074f);
    private UnityEngine.Vector3 showWeaponCameraRotation = new UnityEngine.Vector3(28.80342f, 182.4633f, 3.147688f);
    private UnityEngine.Vector3 mainMenuCameraPosition = new UnityEngine.Vector3(-2.15482f, 1.755663f, 2.388823f);
    private UnityEngine.Vector3 mainMenuCameraRotation = new UnityEngine.Vector3(0f, 156.8455f, 0f);
    private UnityEngine.Vector3 shopCameraPosition = new UnityEngine.Vector3(2.397513f, 1.755663f, 0.0364821f);
    private UnityEngine.Vector3 shopCameraRotation = new UnityEngine.Vector3(0f, 90f, 0f);
    private UnityEngine.Vector3 weaponCameraPosition = new UnityEngine.Vector3(2.397513f, 1.755663f, 0.0364821f);
    private UnityEngine.Vector3 weaponShowPosition = new UnityEngine.Vector3(4f, 1.7f, 0.07f);
    private UnityEngine.Vector3 weaponShowRotation = new UnityEngine.Vector3(-15f, 0f, 0f);
    private UnityEngine.Vector3 menuWeaponPosition = new UnityEngine.Vector3(-3.045906f, 0.7630245f, 1.427738f);
    private UnityEngine.Vector3 menuWeaponRotation = new UnityEngine.Vector3(359.9283f, 222.3534f, 88.88901f);
    /// <summary>
    /// The state that was current before the last SetState. It is not updated when either the old
    /// or the new state is ShopShowWeaponState. BackPreState reads it to leave Show3DWeaponOneState
    /// and SpecialOfferWeaponState.
    /// </summary>
    private MenuUIManager.UIState previousState;
    /// <summary>
    /// The lastState recorded on entering either 3D view. Back from Show3DWeaponTwoState returns to
    /// SpecialOfferWeaponState when this holds that value, and to ShopShowWeaponState in every
    /// other case.
    /// </summary>
    private MenuUIManager.UIState show3DReturnState = MenuUIManager.UIState.NONE;
    private float cameraMoveTime;

    /// <summary>
    /// Filled through the out parameter of UpdateWaitTimeOk on each unblocked Update. It is then
    /// read by UpdateWeaponWaitTimeOk and by the UnknowState entry into ShopWeaponUpgradeState.
    /// </summary>
    private ImportUpdateManager.UpdateWeaponInfo pendingUpdateWeaponInfo;
    /// <summary>
    /// Attachment anchors that UpdateWeaponPartTransfrom looks up by name in the current model.
    /// Each anchor falls back to the model root when its named child is missing. UpdatePart and
    /// GetMoveWeaponPartPosition read them.
    /// </summary>
    private UnityEngine.Transform muzzleParent;
    /// <summary>
    /// The main camera position minus weaponShowPosition. GetMoveWeaponPartPosition adds it to a
    /// part's world position, so the camera keeps the same relative offset to that part as it has
    /// to the whole weapon in the upgrade view.
    /// </summary>
    private Vector3 cameraWeaponOffset;
    private UnityEngine.Transform barrelParent;
    private UnityEngine.Transform gunStockParent;
    private UnityEngine.Transform sightParent;
    private UnityEngine.Transform magazineParent;

    public int Int32_0
    {
        get { return storedValue; }
        set { storedValue = value; }
    }

    public LevelData SelectedMission
    {
        get { return levelData; }
        set { levelData = value; }
    }

    public float CameraMoveTime
    {
        get { return cameraMoveTime; }
    }

    public string CurrentWeaponTableName
    {
        get { return currentWeaponTableName; }
    }

    /// <summary>
    /// The table of the weapon shown on the weapon screens.
    /// </summary>
    public WeaponTableData CurrentWeaponData
    {
        get { return currentWeaponData; }
    }

    public MenuUIManager.UIState CurrentState
    {
        get { return currentState; }
    }

    public MenuUIManager.UIState PreviousState
    {
        get { return previousState; }
    }

    public ImportUpdateManager.UpdateWeaponInfo PendingUpdateWeaponInfo
    {
        get { return pendingUpdateWeaponInfo; }
    }

    /// <summary>
    /// Registers a dialog that was shown by other means without creating anything. Unlike
    /// OpenDialog, it skips a type that is already listed and leaves backButtonEnabled as it is.
    /// </summary>
    public void AddDialog(int dialogType)
    {
        if (!this.openDialogs.Contains(dialogType))
        {
            this.openDialogs.Add(dialogType);
        }
    }

    /// <summary>
    /// Maps each screen to the screen the back key leads to. Update calls it only when Escape is
    /// pressed while backButtonEnabled is true. States without a case, namely MainSelectState,
    /// LoadingState, NONE and UnknowState, do nothing.
    /// </summary>
    public void BackPreState()
    {
        // Any dialog tracked in openDialogs absorbs the back key completely. Such a dialog has to
        // close itself through RemoveDialog before back navigation works again.
        if (this.openDialogs.Count != 0)
        {
            return;
        }
        // When the top menu reports NoDialogOpen false, the back key closes its dialog. Otherwise,
        // screens are navigated only while int_5 is at most 1.
        if (!SingletonUnity<UITopMenu>.Instance.NoDialogOpen)
        {
            SingletonUnity<UITopMenu>.Instance.CloseDialog();
        }
        else if (SingletonUnity<UITopMenu>.Instance.int_5 <= 1)
        {
            switch (this.currentState)
            {
                case MenuUIManager.UIState.MainMenuState:
                    // On the main menu, back opens dialog type 6, which OpenDialog loads as
                    // UICloseDialog, instead of leaving the screen. Opening it records type 6 and
                    // disables the back key until that dialog is removed.
                    object[] closeArgs = new object[] { 6 };
                    this.OpenDialog(null, null, closeArgs);
                    break;

                // The back path runs from the weapon screen to the mission list and then to the
                // main menu. The shop menu and the upgrade screen both go back to the weapon
                // screen, and the shop weapon view goes back to the shop menu.
                case MenuUIManager.UIState.ShowWeaponState:
                    this.SetState(MenuUIManager.UIState.ShowMissionState);
                    break;

                case MenuUIManager.UIState.ShowMissionState:
                    this.SetState(MenuUIManager.UIState.MainMenuState);
                    break;

                case MenuUIManager.UIState.ShopMenuState:
                    this.SetState(MenuUIManager.UIState.ShowWeaponState);
                    break;

                case MenuUIManager.UIState.ShopShowWeaponState:
                    this.SetState(MenuUIManager.UIState.ShopMenuState);
                    break;

                case MenuUIManager.UIState.ShopWeaponUpgradeState:
                    this.SetState(MenuUIManager.UIState.ShowWeaponState);
                    break;

                // Returns to previousState. Entering the 3D view from ShopShowWeaponState leaves
                // previousState unchanged, so in that case back goes to whatever screen was
                // recorded before the shop view.
                case MenuUIManager.UIState.Show3DWeaponOneState:
                    this.SetState(this.previousState);
                    break;

                case MenuUIManager.UIState.Show3DWeaponTwoState:
                    if (this.show3DReturnState != MenuUIManager.UIState.SpecialOfferWeaponState)
                    {
                        this.SetState(MenuUIManager.UIState.ShopShowWeaponState);
                    }
                    else
                    {
                        this.SetState(MenuUIManager.UIState.SpecialOfferWeaponState);
                    }
                    break;

                case MenuUIManager.UIState.SpecialOfferWeaponState:
                    // Returns to the package info or offer list that led here, or to the main menu
                    // for any other origin. For example, MainMenuState, then SpecialOfferState,
                    // then SpecialOfferWeaponState leaves previousState at SpecialOfferState.
                    if (this.previousState == MenuUIManager.UIState.SpecilaPackageInfoState)
                    {
                        this.SetState(MenuUIManager.UIState.SpecilaPackageInfoState);
                    }
                    else if (this.previousState == MenuUIManager.UIState.SpecialOfferState)
                    {
                        this.SetState(MenuUIManager.UIState.SpecialOfferState);
                    }
                    else
                    {
                        this.SetState(MenuUIManager.UIState.MainMenuState);
                    }
                    break;

                case MenuUIManager.UIState.SpecialOfferState:
                    this.SetState(MenuUIManager.UIState.MainMenuState);
                    break;

                case MenuUIManager.UIState.SpecilaPackageInfoState:
                    this.SetState(MenuUIManager.UIState.SpecialOfferState);
                    break;

                case MenuUIManager.UIState.AchievementState:
                    this.SetState(MenuUIManager.UIState.MainMenuState);
                    break;
            }
        }
    }

    /// <summary>
    /// Hands the view back from the weapon camera. It sets bit 0x2000 in the main camera's culling
    /// mask again, after Init cleared it. It then snaps WeaponCameraTransform to its local origin,
    /// hides it, and re-registers the weapon's shadow. Invoke schedules it by its string name and
    /// CancelInvoke cancels it by that name, so renaming the method breaks those calls.
    /// </summary>
    public void ChangeLookCamera()
    {
        int cullingMask = UnityEngine.Camera.mainCamera.cullingMask | 0x2000;
        UnityEngine.Camera.mainCamera.cullingMask = cullingMask;
        this.WeaponCameraTransform.localPosition = UnityEngine.Vector3.zero;
        this.WeaponCameraTransform.localEulerAngles = UnityEngine.Vector3.zero;
        this.WeaponCameraTransform.gameObject.SetActive(false);
        this.RegisterShadow();
    }

    public void CreateWeapon(WeaponTableData tableData, Vector3 position, Vector3 eulerAngles, float scale)
    {
        this.CreateWeapon(tableData, position, eulerAngles, scale, false);
    }

    /// <summary>
    /// Builds or reuses the shared model, poses it, scales it uniformly and activates it. It then
    /// applies the saved upgrades through UpdatePart, with animateParts choosing whether new parts
    /// slide in. currentWeaponData is set first because UpdatePart reads it.
    /// </summary>
    public void CreateWeapon(WeaponTableData tableData, Vector3 position, Vector3 eulerAngles, float scale, bool animateParts)
    {
        this.currentWeaponData = tableData;
        // A different table name means a different weapon. The old model is destroyed together
        // with any detached default attachments, since those live outside the model's hierarchy
        // and would not go with it.
        if ((this.weaponObject != null) && (this.currentWeaponTableName != tableData.CurrentData.tableName))
        {
            UnityEngine.Object.Destroy(this.weaponObject);
            if (this.defaultMuzzlePart != null)
            {
                UnityEngine.Object.Destroy(this.defaultMuzzlePart);
            }
            if (this.defaultMagazinePart != null)
            {
                UnityEngine.Object.Destroy(this.defaultMagazinePart);
            }
            if (this.defaultSightPart != null)
            {
                UnityEngine.Object.Destroy(this.defaultSightPart);
            }
            this.defaultMuzzlePart = null;
            this.defaultMagazinePart = null;
            this.defaultSightPart = null;
            this.weaponObject = null;
            this.currentWeaponTableName = tableData.CurrentData.tableName;
        }
        // A fresh prefab carries only its default attachments, so the levels reset to 0.
        // UpdateWeaponPartTransfrom must run before UpdatePart so that the anchors point into the
        // new model rather than into the destroyed one.
        if (this.weaponObject == null)
        {
            this.muzzleLevel = 0;
            this.sightLevel = 0;
            this.magazineLevel = 0;
            string weaponName = this.currentWeaponData.CurrentData.weaponName;
            GameObject prefab = Singleton<WeaponFactroy>.Instance.LoadAsset(weaponName);
            this.weaponObject = UnityEngine.Object.Instantiate(prefab, position, Quaternion.Euler(eulerAngles)) as UnityEngine.GameObject;
            this.UpdateWeaponPartTransfrom();
        }
        else
        {
            // Same weapon as before: only the pose changes. Built attachments and levels are kept,
            // so the following UpdatePart rebuilds only slots whose saved level has changed since.
            this.weaponObject.transform.position = position;
            this.weaponObject.transform.eulerAngles = eulerAngles;
        }
        this.currentWeaponTableName = tableData.CurrentData.tableName;
        this.weaponObject.transform.localScale = new Vector3(scale, scale, scale);
        this.weaponObject.SetActive(true);
        this.UpdatePart(tableData.CurrentData.tableName, animateParts);
    }

    /// <summary>
    /// Destroys every descendant at any depth but keeps the parent itself, which
    /// GetComponentsInChildren also returns. Unity's Destroy takes effect at the end of the frame,
    /// so childCount still counts the removed objects for the rest of that frame.
    /// </summary>
    private void DestoryChild(GameObject parent)
    {
        if (parent != null)
        {
            Transform[] componentsInChildren = parent.GetComponentsInChildren<Transform>();
            for (int i = 0; i < componentsInChildren.Length; i++)
            {
                if (componentsInChildren[i].gameObject != parent)
                {
                    UnityEngine.Object.Destroy(componentsInChildren[i].gameObject);
                }
            }
        }
    }

    public void DestroyUI()
    {
        UnityEngine.Object.Destroy(base.gameObject);
    }

    /// <summary>
    /// Clears currentWeaponTableName so that the next CreateWeapon instantiates a new model. Saved
    /// default attachments and anchor references are left as they are.
    /// </summary>
    public void DestroyWeapon()
    {
        if (this.weaponObject != null)
        {
            UnityEngine.Object.Destroy(this.weaponObject);
            this.weaponObject = null;
            this.currentWeaponTableName = null;
        }
    }

    public void DisableShadows()
    {
        SingletonUnity<CharacterShadow>.Instance.RemoveShadow();
    }

    private void ExternalEnterState(MenuUIManager.UIState newState, MenuUIManager.UIState lastState, object param1, object param2)
    {
        if (this.EnterFourParmState != null)
        {
            this.EnterFourParmState(newState, lastState, param1, param2);
        }
    }

    private void ExternalExitState(MenuUIManager.UIState state)
    {
        if (this.ExitState != null)
        {
            this.ExitState(state, 0);
        }
    }

    /// <summary>
    /// Returns the first object whose name equals childName exactly, searching the parent itself
    /// and its descendants in the order GetComponentsInChildren returns them. That call skips
    /// inactive children by default, so an inactive anchor is not found. Returns null when nothing
    /// matches.
    /// </summary>
    private UnityEngine.GameObject FindChildGameObject(UnityEngine.GameObject parent, string childName)
    {
        UnityEngine.Transform[] componentsInChildren = parent.GetComponentsInChildren<UnityEngine.Transform>();
        for (int i = 0; i < componentsInChildren.Length; i++)
        {
            if (componentsInChildren[i].gameObject.name.CompareTo(childName) == 0)
            {
                return componentsInChildren[i].gameObject;
            }
        }
        return null;
    }

    /// <summary>
    /// Like FindChildGameObject, but it matches any object whose name contains partName as a
    /// substring. A short partName can therefore match an earlier, unrelated object.
    /// </summary>
    private UnityEngine.GameObject FindChildGameObjectWithPartName(UnityEngine.GameObject parent, string partName)
    {
        UnityEngine.Transform[] componentsInChildren = parent.GetComponentsInChildren<UnityEngine.Transform>();
        for (int i = 0; i < componentsInChildren.Length; i++)
        {
            if (componentsInChildren[i].gameObject.name.Contains(partName))
            {
                return componentsInChildren[i].gameObject;
            }
        }
        return null;
    }

    /// <summary>
    /// Computes how far the camera shifts along x so that weapons of any size appear at a similar
    /// scale. The largest side of the target's collider bounds is subtracted from 1.8. Half of that
    /// difference is divided by tan(fov/2) and clamped to -1..1. The result is added to
    /// weaponCameraPosition.x and returned. Example: fov 60 and a largest side of 0.8 give
    /// 1.0*0.5/0.577 = 0.866, so x = 2.397513+0.866 = 3.264. A largest side of 2.2 gives -0.346.
    /// </summary>
    public float GetCameraPosition(UnityEngine.Camera camera, UnityEngine.GameObject target)
    {
        float extent = 0f;
        // The reset comes before the collider check, so repeated calls never add up. A target
        // without a Collider therefore leaves the camera at the plain shop pose and returns 0.
        this.weaponCameraPosition = this.shopCameraPosition;
        UnityEngine.Collider component = target.GetComponent<UnityEngine.Collider>();
        if (component == null)
        {
            return 0f;
        }
        Vector3 size = component.bounds.size;
        extent = size.y;
        if (size.x > size.y)
        {
            extent = size.x;
        }
        if (extent < size.z)
        {
            extent = size.z;
        }
        extent = 1.8f - extent;
        // 0.01745329 converts degrees to radians, which Mathf.Tan expects.
        float offset = extent * 0.5f / UnityEngine.Mathf.Tan((camera.fieldOfView * 0.5f) * 0.01745329f);
        offset = UnityEngine.Mathf.Clamp(offset, -1f, 1f);
        this.weaponCameraPosition.x += offset;
        return offset;
    }

    /// <summary>
    /// Gives the camera target for a part index. The target is the anchor's world position plus
    /// cameraWeaponOffset, with a small x shift for some indices, and the out value is the anchor's
    /// own position. Indices 0 and 3 both use the magazine anchor, 1 the stock, 2 the sight and 5
    /// the barrel. Index 4, indices 6 to 9 and any other value use the model root. With a zero
    /// camera offset, cameraWeaponOffset is (-1.602487, 0.055663, -0.0335179), so index 2 ends 0.2
    /// further along x from that sum.
    /// </summary>
    public Vector3 GetMoveWeaponPartPosition(int partIndex, out Vector3 partPosition)
    {
        Vector3 target = Vector3.zero;
        partPosition = Vector3.zero;
        UnityEngine.Debug.LogError("PartPos == " + this.cameraWeaponOffset);
        switch (partIndex)
        {
            case 0:
                target = this.cameraWeaponOffset + this.magazineParent.position;
                partPosition = this.magazineParent.position;
                return target;

            case 1:
                target = this.cameraWeaponOffset + this.gunStockParent.position;
                partPosition = this.gunStockParent.position;
                target.x += 0.25f;
                return target;

            case 2:
                target = this.cameraWeaponOffset + this.sightParent.position;
                partPosition = this.sightParent.position;
                target.x += 0.2f;
                return target;

            case 3:
                target = this.cameraWeaponOffset + this.magazineParent.position;
                partPosition = this.magazineParent.position;
                target.x += 0.2f;
                return target;

            case 4:
                target = this.cameraWeaponOffset + this.weaponObject.transform.position;
                partPosition = this.weaponObject.transform.position;
                target.x += 0.05f;
                return target;

            case 5:
                target = this.cameraWeaponOffset + this.barrelParent.position;
                partPosition = this.barrelParent.position;
                return target;

            case 6:
                target = this.cameraWeaponOffset + this.weaponObject.transform.position;
                partPosition = this.weaponObject.transform.position;
                return target;

            case 7:
                target = this.cameraWeaponOffset + this.weaponObject.transform.position;
                partPosition = this.weaponObject.transform.position;
                target.x += 0.2f;
                return target;

            case 8:
                target = this.cameraWeaponOffset + this.weaponObject.transform.position;
                partPosition = this.weaponObject.transform.position;
                return target;

            case 9:
                target = this.cameraWeaponOffset + this.weaponObject.transform.position;
                partPosition = this.weaponObject.transform.position;
                target.x += 0.2f;
                return target;
        }
        target = this.cameraWeaponOffset + this.weaponObject.transform.position;
        partPosition = this.weaponObject.transform.position;
        return target;
    }

    /// <summary>
    /// Prepares drag rotation. It takes the model's local Euler angles as the starting yaw, pitch
    /// and roll, and shows the weapon camera. -8193 is the complement of 0x2000, so the AND clears
    /// only that bit, and the main camera stops drawing that layer while the weapon camera runs.
    /// Touch tracking is reset so an old finger cannot continue.
    /// </summary>
    public void Init()
    {
        Vector3 localEulerAngles = this.weaponObject.transform.localEulerAngles;
        this.WeaponCameraTransform.gameObject.SetActive(true);
        this.currentYaw = this.targetYaw = localEulerAngles.y;
        this.basePitch = this.currentPitch = this.targetPitch = localEulerAngles.x;
        this.weaponRoll = localEulerAngles.z;
        int cullingMask = UnityEngine.Camera.mainCamera.cullingMask & -8193;
        UnityEngine.Camera.mainCamera.cullingMask = cullingMask;
        this.activeFingerId = -1;
        this.lastPointerPosition = UnityEngine.Vector2.zero;
    }

    /// <summary>
    /// Resets the orbit state from the given angles, as Init does, but leaves both cameras and the
    /// culling mask untouched.
    /// </summary>
    public void InitWeapon3D(Vector3 eulerAngles)
    {
        this.currentYaw = this.targetYaw = eulerAngles.y;
        this.basePitch = this.currentPitch = this.targetPitch = eulerAngles.x;
        this.weaponRoll = eulerAngles.z;
        this.activeFingerId = -1;
        this.lastPointerPosition = UnityEngine.Vector2.zero;
    }

    /// <summary>
    /// Tweens the main camera over 1 second to the target from GetMoveWeaponPartPosition, with
    /// ease-out. The anchor's world position is passed through to the caller.
    /// </summary>
    public void MoveToWeaponPart(int partIndex, out Vector3 partPosition)
    {
        Hashtable table = new Hashtable();
        Vector3 moveWeaponPartPosition = this.GetMoveWeaponPartPosition(partIndex, out partPosition);
        table.Add("position", moveWeaponPartPosition);
        table.Add("time", 1f);
        table.Add("easeType", iTween.EaseType.easeOutQuad);
        iTween.MoveTo(this.mainCameraObject, table);
    }

    /// <summary>
    /// Waits until the 3D view's entry tweens have settled, then calls Init and enables dragging.
    /// Entering either 3D view, and leaving Show3DWeaponTwoState for the shop or offer weapon view,
    /// call StopAllCoroutines, which cancels a pending run.
    /// </summary>
    private IEnumerator oncomplete(float delay)
    {
        yield return new WaitForSeconds(delay);
        this.Init();
        weaponRotateEnabled = true;
    }

    /// <summary>
    /// Drops all listeners so that no callbacks reach objects outside this scene. The shared model
    /// is destroyed before the base singleton teardown runs.
    /// </summary>
    protected override void OnDestroy()
    {
        this.EnterFourParmState = null;
        this.ExitState = null;
        SingletonUnity<MenuUIManager>.Instance.DestroyWeapon();
        base.OnDestroy();
    }

    /// <summary>
    /// Every handled type instantiates a prefab from Resources by name, parents it under this
    /// transform and gives it unit scale. Types 0 and 1 load the same prefab. Unlisted types create
    /// nothing but are still recorded and still disable the back key.
    /// </summary>
    public void OpenDialog(Action<object> onYes, Action<object> onNo, params object[] args)
    {
        // args[0] must be a boxed int dialog type. Some types read more arguments: 5 needs an
        // int at [1], and 7 and 8 need a PackageData at [1].
        int dialogType = (int)args[0];
        UnityEngine.GameObject dialog = null;
        // The type is recorded before anything is created, even if it is already listed. Each
        // dialog must call RemoveDialog with its type once for every opening, or the back key
        // stays disabled.
        this.openDialogs.Add(dialogType);
        switch (dialogType)
        {
            case 0:
                dialog = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("UIDialog")) as UnityEngine.GameObject;
                dialog.transform.parent = base.transform;
                dialog.transform.localScale = Vector3.one;
                dialog.GetComponent<UiDialog>().InitDialog(onYes, onNo, args);
                break;

            case 1:
                dialog = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("UIDialog")) as UnityEngine.GameObject;
                dialog.transform.parent = base.transform;
                dialog.transform.localScale = Vector3.one;
                dialog.GetComponent<UiDialog>().InitDialog(onYes, onNo, args);
                break;

            case 3:
                dialog = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("ImportTimeOkDialog")) as UnityEngine.GameObject;
                dialog.transform.parent = base.transform;
                dialog.transform.localScale = Vector3.one;
                dialog.GetComponent<UiDialog>().InitDialog(onYes, onNo, args);
                break;

            case 5:
                dialog = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("UISevenDayBouns")) as UnityEngine.GameObject;
                dialog.transform.parent = base.transform;
                dialog.transform.localScale = Vector3.one;
                dialog.GetComponent<UISevenDayBouns>().InitDialog((int)args[1]);
                break;

            case 6:
                dialog = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("UICloseDialog")) as UnityEngine.GameObject;
                dialog.transform.parent = base.transform;
                dialog.transform.localScale = Vector3.one;
                dialog.GetComponent<UICloseDialog>();
                break;

            case 7:
                dialog = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("UISpecilaOfferTipsDialog")) as UnityEngine.GameObject;
                dialog.transform.parent = base.transform;
                dialog.transform.localScale = Vector3.one;
                dialog.GetComponent<UISpecilaOfferTipsDialog>().SetPackageData((PackageData)args[1]);
                // Kept so that a purchase confirmed while these tips are showing can close them;
                // see PackageBuyOk.
                this.specialOfferTipsDialog = dialog;
                break;

            case 8:
                dialog = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("UIBuyPackageOk")) as UnityEngine.GameObject;
                dialog.transform.parent = base.transform;
                dialog.transform.localScale = Vector3.one;
                dialog.GetComponent<UIBuyPackageOk>().InitPackInfo((PackageData)args[1]);
                break;

            case 10:
                dialog = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("UICreditsDialog")) as UnityEngine.GameObject;
                dialog.transform.parent = base.transform;
                dialog.transform.localScale = Vector3.one;
                break;
        }
        this.backButtonEnabled = false;
    }

    /// <summary>
    /// Matches a store product id to a package. The first package whose packageName is a substring
    /// of productId wins, and weaponName is used instead when packageName is null. For example,
    /// with "pack" listed before "pack2", the id "x.pack2" matches "pack". Only packages with a
    /// weapon name are marked as bought. The result dialog, type 8, then opens and the purchase is
    /// passed to GameManger.
    /// </summary>
    public void PackageBuyOk(string productId)
    {
        List<PackageData> packageDataList = DataManager.GetPackageDataList();
        int count = packageDataList.Count;
        PackageData packageData = null;
        for (int i = 0; i < count; i++)
        {
            string str = packageDataList[i].packageName;
            if (str == null)
            {
                str = packageDataList[i].weaponName;
            }
            if (productId.Contains(str))
            {
                packageData = packageDataList[i];
                break;
            }
        }
        if (!string.IsNullOrEmpty(packageData.weaponName))
        {
            packageData.isHaveBuy = true;
        }
        // On the package info screen, the info panel is refreshed in place before the result
        // dialog opens. Elsewhere, the tips dialog is closed first.
        if (this.CurrentState == MenuUIManager.UIState.SpecilaPackageInfoState)
        {
            this.UISpecilaPackageInfoMenu.GetComponent<UIPackageInfo>().UpdatePackInfo(packageData);
            object[] objArray2 = new object[] { 8, packageData };
            this.OpenDialog(null, null, objArray2);
        }
        else
        {
            if (this.specialOfferTipsDialog != null)
            {
                // The type-7 entry is removed before the object is destroyed, so that it does not
                // keep openDialogs non-empty after its dialog is gone.
                SingletonUnity<MenuUIManager>.Instance.RemoveDialog(7);
                UnityEngine.Object.Destroy(this.specialOfferTipsDialog);
            }
            object[] objArray3 = new object[] { 8, packageData };
            this.OpenDialog(null, null, objArray3);
        }
        SingletonDontDestoryUnity<GameManger>.Instance.AddBuyPackage(packageData);
    }

    public void RegisterShadow()
    {
        if (this.weaponObject != null)
        {
            SingletonUnity<CharacterShadow>.Instance.RegisterShadow(this.weaponObject.GetComponentsInChildren<UnityEngine.Renderer>(), true);
        }
    }

    /// <summary>
    /// Removes one entry of dialogType, the one nearest the end of the list. When the list becomes
    /// empty, the back key is enabled again, and on the mission list the feature view is shown
    /// again with argument 0. A type that is not listed changes nothing but still runs the empty
    /// check.
    /// </summary>
    public void RemoveDialog(int dialogType)
    {
        for (int i = this.openDialogs.Count - 1; i > -1; i--)
        {
            if (this.openDialogs[i] == dialogType)
            {
                this.openDialogs.RemoveAt(i);
                break;
            }
        }
        if (this.openDialogs.Count == 0)
        {
            this.backButtonEnabled = true;
            if (CurrentState == MenuUIManager.UIState.ShowMissionState)
            {
                SingletonDontDestoryUnity<GameManger>.Instance.showFeatureView(0);

            }
        }
    }

    /// <summary>
    /// The weapon screen shows the requirements of the menu's mission; a weapon swapped there is
    /// shown and the requirements are checked again.
    /// </summary>
    private void ShowMissionRequire(LevelData data)
    {
        // Null data skips the requirement panel but still runs the help check below. The panel
        // receives ChangeMissionWeapon as its callback for a weapon swap.
        if (data != null)
        {
            this.UIShowWeaponMenu.GetComponent<MissionRequireManager>().UpdateShowMissionSpecial(data, this.ChangeMissionWeapon);
        }
        // The shot lesson, back from the shop with its rifle: on to the mission list.
        if (SingletonUnity<GameHelperManager>.Instance.IsHelpIndexState(GameHelperManager.HELPINDEXSTATE.SHOT_STATE_EQUIP_WEAPON_RETURN_2_STATE))
        {
            SingletonUnity<GameHelperManager>.Instance.AddPanel(SingletonUnity<UITopMenu>.Instance.gameObject_1, 14);
            SingletonUnity<GameHelperManager>.Instance.ShowHelpState(GameHelperManager.HELPINDEXSTATE.SHOT_STATE_EQUIP_WEAPON_GO_HUNTING_STATE);
        }
    }

    /// <summary>
    /// Rebuilds the model from the player's current weapon at the main menu pose and scale 1. It
    /// then re-runs ShowMissionRequire, which hands this same method back to the panel as the
    /// callback.
    /// </summary>
    private void ChangeMissionWeapon(LevelData data)
    {
        this.CreateWeapon(DataManager.GetWeaponTableData(PlayerDataManager.GetCurrentUseWeapon()), this.menuWeaponPosition, this.menuWeaponRotation, 1f);
        this.ShowMissionRequire(data);
    }

    public void SetBackButtonEnable(bool enable)
    {
        this.backButtonEnabled = enable;
    }

    /// <summary>
    /// Setting eventReceiverMask to 0 stops the current UICamera from delivering events to any
    /// layer. The back key is also disabled.
    /// </summary>
    public void SetEventDisEnable()
    {
        if (UICamera.current != null)
        {
            UICamera.current.eventReceiverMask = 0;
        }
        this.backButtonEnabled = false;
    }

    public void SetOutLineEffect(bool enable)
    {
        // The outline camera is switched only when the performance level is above Hight. On lower
        // levels it stays unchanged.
        if (Singleton<PerformanceManager>.Instance.GetCurrentPerFormanceLevel() > PerformanceManager.PerformanceLevel.Hight)
        {
            this.outLineCamera.enabled = enable;
        }
    }

    /// <summary>
    /// Overloads without a lastState argument pass the current state as lastState, and missing
    /// parameters are passed as null.
    /// </summary>
    public void SetState(MenuUIManager.UIState newState)
    {
        this.SetState(newState, this.CurrentState, null, null);
    }

    public void SetState(MenuUIManager.UIState newState, MenuUIManager.UIState lastState)
    {
        this.SetState(newState, lastState, null, null);
    }

    public void SetState(MenuUIManager.UIState newState, object param1)
    {
        this.SetState(newState, this.CurrentState, param1, null);
    }

    public void SetState(MenuUIManager.UIState newState, MenuUIManager.UIState lastState, object param1)
    {
        this.SetState(newState, lastState, param1, null);
    }

    public void SetState(MenuUIManager.UIState newState, object param1, object param2)
    {
        this.SetState(newState, this.CurrentState, param1, param2);
    }

    /// <summary>
    /// Runs in three phases. First the exit step for currentState, then the entry step for
    /// newState, then previousState and currentState are updated. The exit step uses currentState,
    /// not lastState. lastState only steers the entry branches, so Start passing NONE still runs
    /// the default state's exit step. Setting the state that is already current runs both its exit
    /// and its entry.
    /// </summary>
    public void SetState(MenuUIManager.UIState newState, MenuUIManager.UIState lastState, object param1, object param2)
    {
        // One table is shared by every tween call here. iTween's MoveTo and RotateTo read the
        // position, rotation, time and easeType keys from the same table, so it is cleared before
        // each new target is added.
        Hashtable table = new Hashtable();
        switch (this.currentState)
        {
            case MenuUIManager.UIState.MainMenuState:
                this.UIMainMenu.SetActive(false);
                break;

            case MenuUIManager.UIState.ShowWeaponState:
                SingletonDontDestoryUnity<GameManger>.Instance.DisableFeatureView();
                this.SetOutLineEffect(false);
                this.UIShowWeaponMenu.SetActive(false);
                this.ExternalExitState(MenuUIManager.UIState.ShowWeaponState);
                break;

            case MenuUIManager.UIState.ShowMissionState:
                this.UIShowMissionMenu.SetActive(false);
                this.ExternalExitState(MenuUIManager.UIState.ShowMissionState);
                break;

            case MenuUIManager.UIState.ShopMenuState:
                this.UIShopMenu.SetActive(false);
                break;

            // Going into Show3DWeaponTwoState keeps the shop weapon panel visible and sends no
            // exit notice, because the 3D view is layered over this screen.
            case MenuUIManager.UIState.ShopShowWeaponState:
                if (newState != MenuUIManager.UIState.Show3DWeaponTwoState)
                {
                    this.ExternalExitState(MenuUIManager.UIState.ShopShowWeaponState);
                    this.UIShopWeaponShowMenu.SetActive(false);
                }
                break;

            case MenuUIManager.UIState.ShopWeaponUpgradeState:
                this.ExternalExitState(MenuUIManager.UIState.ShopWeaponUpgradeState);
                this.UIShopWeaponUpgradeMenu.SetActive(false);
                break;

            case MenuUIManager.UIState.LoadingState:
                this.UILoading.SetActive(false);
                break;

            case MenuUIManager.UIState.SpecialOfferWeaponState:
                if (newState != MenuUIManager.UIState.Show3DWeaponTwoState)
                {
                    this.ExternalExitState(MenuUIManager.UIState.SpecialOfferWeaponState);
                    this.UIShopWeaponShowMenu.SetActive(false);
                }
                break;

            case MenuUIManager.UIState.SpecialOfferState:
                this.ExternalExitState(MenuUIManager.UIState.SpecialOfferState);
                this.UISpecialOffersMenu.SetActive(false);
                break;

            case MenuUIManager.UIState.SpecilaPackageInfoState:
                this.ExternalExitState(MenuUIManager.UIState.SpecilaPackageInfoState);
                this.UISpecilaPackageInfoMenu.SetActive(false);
                break;

            case MenuUIManager.UIState.AchievementState:
                this.ExternalExitState(MenuUIManager.UIState.AchievementState);
                this.UIAchievementMenu.SetActive(false);
                break;
        }
        switch (newState)
        {
            case MenuUIManager.UIState.MainMenuState:
                // Leaving the weapon screen cancels any scheduled ChangeLookCamera and runs it at
                // once. This restores the culling mask bit and hides the weapon camera before the
                // model is hidden.
                if (lastState == MenuUIManager.UIState.ShowWeaponState)
                {
                    this.CancelInvoke("ChangeLookCamera");
                    this.ChangeLookCamera();
                    iTween.Stop(this.weaponObject);
                }
                if (this.weaponObject != null)
                {
                    this.weaponObject.SetActive(false);
                }
                // The main camera tweens back to the main menu pose in 1 second, using the default
                // ease.
                table.Clear();
                table.Add("position", this.mainMenuCameraPosition);
                table.Add("rotation", this.mainMenuCameraRotation);
                table.Add("time", 1f);
                iTween.MoveTo(this.mainCameraObject, table);
                iTween.RotateTo(this.mainCameraObject, table);
                this.UIMainMenu.SetActive(true);
                this.ExternalEnterState(newState, lastState, param1, param2);
                break;

            case MenuUIManager.UIState.ShowWeaponState:
                // Running camera tweens are stopped before the camera is snapped into place, so
                // that an unfinished tween cannot pull it away afterwards. The weapon's shadow is
                // removed on this screen.
                iTween.Stop(this.mainCameraObject);
                this.mainCameraObject.transform.position = this.showWeaponCameraPosition;
                this.mainCameraObject.transform.eulerAngles = this.showWeaponCameraRotation;
                this.DisableShadows();
                // Coming back from the upgrade screen ends that screen's camera hand-off and stops
                // the model's own tweens.
                if (lastState == MenuUIManager.UIState.ShopWeaponUpgradeState)
                {
                    this.CancelInvoke("ChangeLookCamera");
                    this.ChangeLookCamera();
                    if (this.weaponObject != null)
                    {
                        iTween.Stop(this.weaponObject);
                    }
                }
                this.UIShowWeaponMenu.SetActive(true);
                this.ShowMissionRequire(this.levelData);
                this.ExternalEnterState(newState, lastState, param1, param2);
                break;

            case MenuUIManager.UIState.ShowMissionState:
                this.UIShowMissionMenu.SetActive(true);
                this.ExternalEnterState(newState, lastState, param1, param2);
                break;

            case MenuUIManager.UIState.ShopMenuState:
                if (lastState == MenuUIManager.UIState.ShopShowWeaponState)
                {
                    this.CancelInvoke("ChangeLookCamera");
                    this.ChangeLookCamera();
                    if (this.weaponObject != null)
                    {
                        iTween.Stop(this.weaponObject);
                    }
                }
                // The camera tweens to the shop pose over 1.5 seconds with ease-out while the
                // model is hidden.
                table.Clear();
                table.Add("position", this.shopCameraPosition);
                table.Add("rotation", this.shopCameraRotation);
                table.Add("time", 1.5f);
                table.Add("easeType", iTween.EaseType.easeOutQuad);
                iTween.MoveTo(this.mainCameraObject, table);
                iTween.RotateTo(this.mainCameraObject, table);
                if (this.weaponObject != null)
                {
                    this.weaponObject.SetActive(false);
                }
                this.UIShopMenu.SetActive(true);
                this.ExternalEnterState(newState, lastState, param1, param2);
                break;

            case MenuUIManager.UIState.ShopShowWeaponState:
                // Coming from anywhere other than the 3D view shows the panel and resets
                // skipShopCreate. From the upgrade, mission, weapon or UnknowState screens the
                // camera is also snapped to the shop pose. Other origins leave the camera where it
                // is.
                if (lastState != MenuUIManager.UIState.Show3DWeaponTwoState)
                {
                    switch (lastState)
                    {
                        case MenuUIManager.UIState.ShopWeaponUpgradeState:
                        case MenuUIManager.UIState.ShowMissionState:
                        case MenuUIManager.UIState.ShowWeaponState:
                        case MenuUIManager.UIState.UnknowState:
                            this.skipShopCreate = 0;
                            iTween.Stop(this.mainCameraObject);
                            this.mainCameraObject.transform.position = this.shopCameraPosition;
                            this.mainCameraObject.transform.eulerAngles = this.shopCameraRotation;
                            this.UIShopWeaponShowMenu.SetActive(true);
                            break;

                        default:
                            this.skipShopCreate = 0;
                            this.UIShopWeaponShowMenu.SetActive(true);
                            break;
                    }
                }
                else
                {
                    // Returning from the 3D view cancels oncomplete and any pending
                    // ChangeLookCamera, and stops both tweens. The model then tweens back to the
                    // show pose and the weapon camera to the computed camera pose, both in 0.5
                    // seconds. ChangeLookCamera runs after 0.5 seconds to give the view back to
                    // the main camera.
                    this.StopAllCoroutines();
                    iTween.Stop(this.weaponObject);
                    iTween.Stop(this.mainCameraObject);
                    this.CancelInvoke("ChangeLookCamera");
                    // Recomputes weaponCameraPosition for the current model before it is used as
                    // the weapon camera's tween target.
                    this.GetCameraPosition(this.mainCameraObject.camera, this.weaponObject);
                    table.Add("position", this.weaponShowPosition);
                    table.Add("rotation", this.weaponShowRotation);
                    table.Add("time", 0.5f);
                    table.Add("easeType", iTween.EaseType.easeOutQuad);
                    iTween.MoveTo(this.weaponObject, table);
                    iTween.RotateTo(this.weaponObject, table);
                    table.Clear();
                    table.Add("position", this.weaponCameraPosition);
                    table.Add("rotation", this.shopCameraRotation);
                    table.Add("time", 0.5f);
                    table.Add("easeType", iTween.EaseType.easeOutQuad);
                    iTween.MoveTo(this.WeaponCameraTransform.gameObject, table);
                    iTween.RotateTo(this.WeaponCameraTransform.gameObject, table);
                    this.Invoke("ChangeLookCamera", 0.5f);
                }
                this.ExternalEnterState(newState, lastState, param1, param2);
                break;

            case MenuUIManager.UIState.ShopWeaponUpgradeState:
                table.Clear();
                // Entry depends on where the upgrade screen was opened from. From the mission or
                // weapon screen the camera tweens in over 1.5 seconds. From NONE, which is the
                // path from Start, it is placed at once. From UnknowState, the finished-upgrade
                // path, the weapon named by pendingUpdateWeaponInfo is shown.
                switch (lastState)
                {
                    case MenuUIManager.UIState.ShowMissionState:
                    case MenuUIManager.UIState.ShowWeaponState:
                        this.currentWeaponData = DataManager.GetWeaponTableData(PlayerDataManager.GetCurrentUseWeapon());
                        // param2 must be a boxed int, since unboxing any other type throws. A
                        // value of 2 selects the current vision item and 3 the current truck. Any
                        // other value keeps the current weapon.
                        if (param2 != null)
                        {
                            switch ((int)param2)
                            {
                                case 2:
                                    this.currentWeaponData = DataManager.GetWeaponTableData(PlayerDataManager.GetCurrentUseVision());
                                    break;

                                case 3:
                                    this.currentWeaponData = DataManager.GetWeaponTableData(PlayerDataManager.GetCurrentUseTruck());
                                    break;
                            }
                        }
                        SingletonUnity<MenuUIManager>.Instance.CreateWeapon(this.currentWeaponData, this.weaponShowPosition, this.weaponShowRotation, 1f);
                        SingletonUnity<MenuUIManager>.Instance.RegisterShadow();
                        this.GetCameraPosition(this.mainCameraObject.camera, this.weaponObject);
                        // The offset is taken after GetCameraPosition, so part close-ups keep the
                        // size-adjusted distance to the model.
                        this.cameraWeaponOffset = this.weaponCameraPosition - this.weaponShowPosition;
                        table.Add("position", this.weaponCameraPosition);
                        table.Add("rotation", this.shopCameraRotation);
                        table.Add("time", 1.5f);
                        table.Add("easeType", iTween.EaseType.easeOutQuad);
                        iTween.MoveTo(this.mainCameraObject, table);
                        iTween.RotateTo(this.mainCameraObject, table);
                        // cameraMoveTime is exposed through CameraMoveTime and equals the tween time
                        // used just above. 0 means the camera was placed instantly.
                        this.cameraMoveTime = 1.5f;
                        break;

                    case MenuUIManager.UIState.NONE:
                        this.cameraMoveTime = 0f;
                        this.currentWeaponData = DataManager.GetWeaponTableData(PlayerDataManager.GetCurrentUseWeapon());
                        SingletonUnity<MenuUIManager>.Instance.CreateWeapon(this.currentWeaponData, this.weaponShowPosition, this.weaponShowRotation, 1f);
                        SingletonUnity<MenuUIManager>.Instance.RegisterShadow();
                        this.GetCameraPosition(this.mainCameraObject.camera, this.weaponObject);
                        this.cameraWeaponOffset = this.weaponCameraPosition - this.weaponShowPosition;
                        this.mainCameraObject.transform.position = this.weaponCameraPosition;
                        this.mainCameraObject.transform.eulerAngles = this.shopCameraRotation;
                        break;

                    case MenuUIManager.UIState.UnknowState:
                        {
                            this.cameraMoveTime = 1.5f;
                            this.currentWeaponData = DataManager.GetWeaponTableData(this.pendingUpdateWeaponInfo.TableName);
                            SingletonUnity<MenuUIManager>.Instance.CreateWeapon(this.currentWeaponData, this.weaponShowPosition, this.weaponShowRotation, 1f);
                            SingletonUnity<MenuUIManager>.Instance.RegisterShadow();
                            this.GetCameraPosition(this.mainCameraObject.camera, this.weaponObject);
                            this.cameraWeaponOffset = this.weaponCameraPosition - this.weaponShowPosition;
                            // currentState still holds the state being left here, because it is
                            // assigned only at the end of SetState. A finished upgrade that
                            // arrives while the upgrade screen is already open therefore rebuilds
                            // the model without moving the camera.
                            if (this.currentState == MenuUIManager.UIState.ShopWeaponUpgradeState)
                            {
                                this.cameraMoveTime = 0f;
                            }
                            else
                            {
                                table.Add("position", this.weaponCameraPosition);
                                table.Add("rotation", this.shopCameraRotation);
                                table.Add("time", 1.5f);
                                table.Add("easeType", iTween.EaseType.easeOutQuad);
                                iTween.MoveTo(this.mainCameraObject, table);
                                iTween.RotateTo(this.mainCameraObject, table);
                            }
                            break;
                        }
                }
                this.UIShopWeaponUpgradeMenu.SetActive(true);
                this.ExternalEnterState(newState, lastState, param1, param2);
                break;

            case MenuUIManager.UIState.Show3DWeaponOneState:
            case MenuUIManager.UIState.Show3DWeaponTwoState:
                {
                    // The state left is recorded so that back from Show3DWeaponTwoState can choose
                    // its return screen.
                    this.show3DReturnState = lastState;
                    table.Clear();
                    iTween.Stop(this.weaponObject);
                    iTween.Stop(this.WeaponCameraTransform.gameObject);
                    this.GetCameraPosition(this.mainCameraObject.camera, this.weaponObject);
                    Vector2 viewportPoint = new Vector2(0.44f, 0.45f);
                    // The ray from viewport point (0.44, 0.45) only hits colliders on layers in
                    // mask 0x100000. The hit's z sets how deep the model is placed so that it
                    // lines up with that surface.
                    Ray ray = UnityEngine.Camera.mainCamera.ViewportPointToRay(viewportPoint);
                    RaycastHit hit;
                    Vector3 hitPosition = this.weaponShowPosition;
                    if (!UnityEngine.Physics.Raycast(ray, out hit, float.MaxValue, 0x100000))
                    {
                        // On a miss, an error is logged and the z of weaponShowPosition, 0.07, is
                        // used instead.
                        UnityEngine.Debug.LogError("Show3DWeaponTwoState Erro!!!!");
                    }
                    else
                    {
                        hitPosition.z = hit.point.z;
                    }
                    // Example: weaponShowPosition (4, 1.7, 0.07) gives the end point (3.9, 1.7, z
                    // of the hit). The model moves there in 1 second while the main camera moves
                    // to weaponCameraPosition in 0.6 seconds.
                    Vector3 end = this.weaponShowPosition - new Vector3(0.1f, 0f, 0f);
                    end.z = hitPosition.z;
                    table.Add("position", end);
                    table.Add("time", 1f);
                    iTween.MoveTo(this.weaponObject, table);
                    table.Clear();
                    Vector3 cameraPosition = this.weaponCameraPosition;
                    table.Add("position", cameraPosition);
                    table.Add("time", 0.6f);
                    table.Add("easeType", iTween.EaseType.easeOutQuad);
                    iTween.MoveTo(this.mainCameraObject, table);
                    this.DisableShadows();
                    this.StopAllCoroutines();
                    // Dragging stays off until oncomplete runs after 1 second, which matches the
                    // model's 1-second tween. Starting a drag earlier would fight the tween for
                    // the rotation.
                    this.weaponRotateEnabled = false;
                    this.StartCoroutine(this.oncomplete(1f));
                    this.ExternalEnterState(newState, lastState, param1, param2);
                    break;
                }
            // The loading panel is shown through NGUITools.SetActive and no enter notice is sent.
            case MenuUIManager.UIState.LoadingState:
                NGUITools.SetActive(this.UILoading, true);
                break;

            case MenuUIManager.UIState.SpecialOfferWeaponState:
                // The same two entry paths as ShopShowWeaponState. Coming from outside, the camera
                // is snapped to the shop pose. Coming back from the 3D view, the model and the
                // weapon camera tween back over 0.5 seconds before the view is handed to the main
                // camera.
                if (lastState != MenuUIManager.UIState.Show3DWeaponTwoState)
                {
                    this.skipShopCreate = 0;
                    iTween.Stop(this.mainCameraObject);
                    this.mainCameraObject.transform.position = this.shopCameraPosition;
                    this.mainCameraObject.transform.eulerAngles = this.shopCameraRotation;
                    this.UIShopWeaponShowMenu.SetActive(true);
                }
                else
                {
                    this.CancelInvoke("ChangeLookCamera");
                    this.StopAllCoroutines();
                    if (this.weaponObject != null)
                    {
                        iTween.Stop(this.weaponObject);
                    }
                    iTween.Stop(this.mainCameraObject);
                    this.GetCameraPosition(this.mainCameraObject.camera, this.weaponObject);
                    table.Add("position", this.weaponShowPosition);
                    table.Add("rotation", this.weaponShowRotation);
                    table.Add("time", 0.5f);
                    table.Add("easeType", iTween.EaseType.easeOutQuad);
                    iTween.MoveTo(this.weaponObject, table);
                    iTween.RotateTo(this.weaponObject, table);
                    table.Clear();
                    table.Add("position", this.weaponCameraPosition);
                    table.Add("rotation", this.shopCameraRotation);
                    table.Add("time", 0.5f);
                    table.Add("easeType", iTween.EaseType.easeOutQuad);
                    iTween.MoveTo(this.WeaponCameraTransform.gameObject, table);
                    iTween.RotateTo(this.WeaponCameraTransform.gameObject, table);
                    this.Invoke("ChangeLookCamera", 0.5f);
                }
                this.ExternalEnterState(newState, lastState, param1, param2);
                break;

            case MenuUIManager.UIState.SpecialOfferState:
                if (this.weaponObject != null)
                {
                    this.weaponObject.SetActive(false);
                }
                this.UISpecialOffersMenu.SetActive(true);
                this.ExternalEnterState(newState, lastState, param1, param2);
                break;

            case MenuUIManager.UIState.SpecilaPackageInfoState:
                // Top menu options are disabled while the package info screen is open.
                SingletonUnity<UITopMenu>.Instance.SetEnableOptions(false);
                this.UISpecilaPackageInfoMenu.SetActive(true);
                this.ExternalEnterState(newState, lastState, param1, param2);
                break;

            case MenuUIManager.UIState.AchievementState:
                if (this.weaponObject != null)
                {
                    this.weaponObject.SetActive(false);
                }
                this.UIAchievementMenu.SetActive(true);
                this.ExternalEnterState(newState, lastState, param1, param2);
                break;
        }
        // Moves through ShopShowWeaponState, whether entering or leaving it, never overwrite
        // previousState. The screen before the shop weapon view therefore stays recorded while
        // that view and its 3D views are used.
        if ((this.currentState != MenuUIManager.UIState.ShopShowWeaponState) && (newState != MenuUIManager.UIState.ShopShowWeaponState))
        {
            this.previousState = this.currentState;
        }
        this.currentState = newState;
    }

    /// <summary>
    /// Turns drags into target angles. On Android it tracks one touch that NGUI does not claim. On
    /// every other platform it uses the left mouse button. Horizontal movement changes yaw, and
    /// vertical movement changes pitch with a sign chosen from the model's facing.
    /// </summary>
    private void SetTouchEvent()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if (Input.touchCount > 0)
            {
                Touch[] touchArray = Input.touches;
                for (int i = 0; i < Input.touchCount; i++)
                {
                    // Touches that NGUI reports through UseTouch as claimed belong to the UI and
                    // never rotate the model.
                    if (!UICamera.UseTouch(touchArray[i].fingerId))
                    {
                        // The first free touch is claimed. The targets restart from the current
                        // angles so that the model does not jump toward a stale target.
                        if (this.activeFingerId == -1)
                        {
                            this.activeFingerId = touchArray[i].fingerId;
                            this.lastPointerPosition = touchArray[i].position;
                            this.pointerStartPosition = this.lastPointerPosition;
                            this.targetYaw = this.currentYaw;
                            this.targetPitch = this.currentPitch;
                        }
                        else if (this.activeFingerId == touchArray[i].fingerId)
                        {
                            this.pointerDelta = touchArray[i].position - this.lastPointerPosition;
                            this.lastPointerPosition = touchArray[i].position;
                            // Moving right lowers the yaw target. At yawSpeed 0.5 and a screen
                            // scale of 1, a 20-pixel move subtracts 10 degrees.
                            this.targetYaw -= this.pointerDelta.x * MyGlobalDefine.GetScreenScaleRec().x * this.yawSpeed;
                            // forwardZ measures how far the weapon's forward axis points along world
                            // +z, and rightZ does the same for its right axis. Together they decide
                            // the sign of vertical drag, so dragging up tilts the weapon the same
                            // visible way whichever side it faces.
                            float forwardZ = Vector3.Dot(Vector3.forward, this.weaponObject.transform.forward);
                            float rightZ = Vector3.Dot(Vector3.forward, this.weaponObject.transform.right);
                            if (forwardZ > 0f)
                            {
                                // When the weapon is nearly side-on (|forwardZ| between 0.05 and 0.35)
                                // and its right axis points the expected way, the sign is fixed.
                                // Otherwise the sign depends on whether the finger is right or
                                // left of the weapon on screen.
                                if (((forwardZ > 0.05f) && (forwardZ < 0.35f)) && (rightZ < 0f))
                                {
                                    this.targetPitch += (this.pointerDelta.y * MyGlobalDefine.GetScreenScaleRec().y) * this.pitchSpeed;
                                }
                                else if (this.WeaponCameraTransform.camera.WorldToScreenPoint(this.weaponObject.transform.position).x < touchArray[i].position.x)
                                {
                                    this.targetPitch += (this.pointerDelta.y * MyGlobalDefine.GetScreenScaleRec().y) * this.pitchSpeed;
                                }
                                else
                                {
                                    this.targetPitch -= (this.pointerDelta.y * MyGlobalDefine.GetScreenScaleRec().y) * this.pitchSpeed;
                                }
                            }
                            else if (((forwardZ < -0.05f) && (forwardZ > -0.35f)) && (rightZ > 0f))
                            {
                                this.targetPitch -= (this.pointerDelta.y * MyGlobalDefine.GetScreenScaleRec().y) * this.pitchSpeed;
                            }
                            else if (this.WeaponCameraTransform.camera.WorldToScreenPoint(this.weaponObject.transform.position).x < touchArray[i].position.x)
                            {
                                this.targetPitch -= (this.pointerDelta.y * MyGlobalDefine.GetScreenScaleRec().y) * this.pitchSpeed;
                            }
                            else
                            {
                                this.targetPitch += (this.pointerDelta.y * MyGlobalDefine.GetScreenScaleRec().y) * this.pitchSpeed;
                            }
                            // Keeps the tilt within -15 to +25 degrees around the entry pitch. For
                            // example, a basePitch of 345 limits targetPitch to 330..370, and
                            // LerpAngle in UpdateFinger handles the wrap past 360.
                            this.targetPitch = Mathf.Clamp(this.targetPitch, this.basePitch - 15f, this.basePitch + 25f);
                            // The final frame's movement is still applied before tracking ends.
                            if ((touchArray[i].phase == TouchPhase.Ended) || (touchArray[i].phase == TouchPhase.Canceled))
                            {
                                this.activeFingerId = -1;
                                this.lastPointerPosition = UnityEngine.Vector2.zero;
                            }
                        }
                    }
                }
            }
            else
            {
                // Lifting every finger also ends tracking, even if no Ended phase was seen for the
                // tracked touch.
                this.activeFingerId = -1;
                this.lastPointerPosition = UnityEngine.Vector2.zero;
            }
        }
        else
        {
            if (Input.GetMouseButton(0))
            {
                // A zero last position marks the first frame of a press. That frame only records
                // positions and sets the targets, so no movement is applied yet.
                if (this.lastPointerPosition == UnityEngine.Vector2.zero)
                {
                    this.lastPointerPosition = Input.mousePosition;
                    this.pointerStartPosition = this.lastPointerPosition;
                    this.targetYaw = this.currentYaw;
                    this.targetPitch = this.currentPitch;
                }
                else
                {
                    this.pointerDelta = (Vector2)(Input.mousePosition - (Vector3)this.lastPointerPosition);
                    this.targetYaw -= this.pointerDelta.x * MyGlobalDefine.GetScreenScaleRec().x * this.yawSpeed;
                    float forwardZ = Vector3.Dot(Vector3.forward, this.weaponObject.transform.forward);
                    float rightZ = Vector3.Dot(Vector3.forward, this.weaponObject.transform.right);
                    if (forwardZ > 0f)
                    {
                        if (((forwardZ > 0.05f) && (forwardZ < 0.35f)) && (rightZ < 0f))
                        {
                            this.targetPitch += (this.pointerDelta.y * MyGlobalDefine.GetScreenScaleRec().y) * this.pitchSpeed;
                        }
                        else if (this.WeaponCameraTransform.camera.WorldToScreenPoint(this.weaponObject.transform.position).x < Input.mousePosition.x)
                        {
                            this.targetPitch += (this.pointerDelta.y * MyGlobalDefine.GetScreenScaleRec().y) * this.pitchSpeed;
                        }
                        else
                        {
                            this.targetPitch -= (this.pointerDelta.y * MyGlobalDefine.GetScreenScaleRec().y) * this.pitchSpeed;
                        }
                    }
                    else if (((forwardZ < -0.05f) && (forwardZ > -0.35f)) && (rightZ > 0f))
                    {
                        this.targetPitch -= (this.pointerDelta.y * MyGlobalDefine.GetScreenScaleRec().y) * this.pitchSpeed;
                    }
                    else if (this.WeaponCameraTransform.camera.WorldToScreenPoint(this.weaponObject.transform.position).x < Input.mousePosition.x)
                    {
                        this.targetPitch -= (this.pointerDelta.y * MyGlobalDefine.GetScreenScaleRec().y) * this.pitchSpeed;
                    }
                    else
                    {
                        this.targetPitch += (this.pointerDelta.y * MyGlobalDefine.GetScreenScaleRec().y) * this.pitchSpeed;
                    }
                    this.targetPitch = Mathf.Clamp(this.targetPitch, this.basePitch - 15f, this.basePitch + 25f);
                    this.lastPointerPosition = Input.mousePosition;
                }
            }
            // Releasing the button puts the zero marker back, so the next press starts fresh.
            if (Input.GetMouseButtonUp(0))
            {
                this.lastPointerPosition = UnityEngine.Vector2.zero;
            }
        }
    }

    /// <summary>
    /// Works like CreateWeapon, but the model starts 2.5 units back along z and slides to position
    /// in 0.6 seconds, and new parts are placed without animation. The main camera tweens to the
    /// recomputed camera pose in 0.6 seconds. The shadow is registered unless the 3D view is
    /// active.
    /// </summary>
    public void ShopCreateWeapon(WeaponTableData tableData, Vector3 position, Vector3 eulerAngles, float scale)
    {
        Vector3 endValue = position;
        endValue.z -= 2.5f;
        this.currentWeaponData = tableData;
        // A value of 1 consumes this one call, and the displayed model is neither rebuilt nor
        // moved.
        if (this.skipShopCreate == 1)
        {
            this.skipShopCreate = 0;
        }
        else
        {
            if ((this.weaponObject != null) && (this.currentWeaponTableName != tableData.CurrentData.tableName))
            {
                UnityEngine.Object.Destroy(this.weaponObject);
                if (this.defaultMuzzlePart != null)
                {
                    UnityEngine.Object.Destroy(this.defaultMuzzlePart);
                }
                if (this.defaultMagazinePart != null)
                {
                    UnityEngine.Object.Destroy(this.defaultMagazinePart);
                }
                if (this.defaultSightPart != null)
                {
                    UnityEngine.Object.Destroy(this.defaultSightPart);
                }
                this.defaultMuzzlePart = null;
                this.defaultMagazinePart = null;
                this.defaultSightPart = null;
                this.weaponObject = null;
                this.currentWeaponTableName = tableData.CurrentData.tableName;
            }
            if (this.weaponObject == null)
            {
                this.muzzleLevel = 0;
                this.sightLevel = 0;
                this.magazineLevel = 0;
                string weaponName = this.currentWeaponData.CurrentData.weaponName;
                GameObject prefab = Singleton<WeaponFactroy>.Instance.LoadAsset(weaponName);
                this.weaponObject = UnityEngine.Object.Instantiate(prefab, endValue, Quaternion.Euler(eulerAngles)) as UnityEngine.GameObject;
                this.UpdateWeaponPartTransfrom();
            }
            else
            {
                this.weaponObject.transform.position = endValue;
                this.weaponObject.transform.eulerAngles = eulerAngles;
            }
            this.currentWeaponTableName = tableData.CurrentData.tableName;
            this.weaponObject.transform.localScale = new UnityEngine.Vector3(scale, scale, scale);
            this.weaponObject.SetActive(true);
            this.UpdatePart(tableData.CurrentData.tableName, false);
            Hashtable table = new Hashtable();
            table.Add("time", 0.6f);
            table.Add("position", position);
            iTween.MoveTo(this.weaponObject, table);
            this.GetCameraPosition(this.mainCameraObject.camera, this.weaponObject);
            this.cameraWeaponOffset = this.weaponCameraPosition - this.weaponShowPosition;
            table.Clear();
            table.Add("position", this.weaponCameraPosition);
            table.Add("time", 0.6f);
            table.Add("easeType", iTween.EaseType.easeOutQuad);
            iTween.MoveTo(this.mainCameraObject, table);
            if (this.currentState != MenuUIManager.UIState.Show3DWeaponTwoState)
            {
                this.RegisterShadow();
            }
        }
    }

    private void Start()
    {
        Input.multiTouchEnabled = true;
        // Until GetCameraPosition runs, the offset assumes no size adjustment of the camera.
        this.cameraWeaponOffset = this.shopCameraPosition - this.weaponShowPosition;
        this.mainCameraTransform = UnityEngine.Camera.mainCamera.transform;
        this.mainCameraObject = this.mainCameraTransform.gameObject;
        // For any state other than loading, the player's weapon is built at the main menu pose,
        // the mission and the music are set, and the state is entered with lastState NONE. That
        // lastState makes the upgrade screen place its camera at once. param2 is a boxed 0, which
        // selects the weapon.
        if (SingletonDontDestoryUnity<GameManger>.Instance.NeedState != MenuUIManager.UIState.LoadingState)
        {
            WeaponTableData weaponTableData = DataManager.GetWeaponTableData(PlayerDataManager.GetCurrentUseWeapon());
            SingletonUnity<MenuUIManager>.Instance.CreateWeapon(weaponTableData, this.menuWeaponPosition, this.menuWeaponRotation, 1f);
            SingletonUnity<MenuUIManager>.Instance.SelectedMission = SingletonDontDestoryUnity<GameManger>.Instance.LevelManager.CurrentLevelData;
            SingletonDontDestoryUnity<AudioManager>.Instance.PlayMusic(AudioManager.MUSIC_MAIN_MENU, true, 1f, 0f, 1f);
            SingletonUnity<UITopMenu>.Instance.SetEnableOptions(false);
            this.SetState(SingletonDontDestoryUnity<GameManger>.Instance.NeedState, MenuUIManager.UIState.NONE, SingletonDontDestoryUnity<GameManger>.Instance.LevelManager.CurrentLevelData, 0);
        }
        else
        {
            this.SetState(SingletonDontDestoryUnity<GameManger>.Instance.NeedState);
        }
    }

    /// <summary>
    /// A single toast object is created on first use and reused after that. It is not listed in
    /// openDialogs, so it never blocks the back key.
    /// </summary>
    public void Toast(string message, float duration)
    {
        if (this.toastDialog == null)
        {
            this.toastDialog = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("ToastDialog")) as UnityEngine.GameObject;
            this.toastDialog.transform.parent = base.transform;
            this.toastDialog.transform.localScale = UnityEngine.Vector3.one;
        }
        this.toastDialog.SetActive(true);
        ToastDialog component = this.toastDialog.GetComponent<ToastDialog>();
        if (component != null)
        {
            component.Init(message, duration);
        }
    }

    /// <summary>
    /// Escape is checked first in every state. The 3D views then run only drag rotation, and the
    /// loading screen returns at once. All other states poll for finished timed upgrades.
    /// </summary>
    private void Update()
    {
        if (UnityEngine.Input.GetKeyDown(KeyCode.Escape) && this.backButtonEnabled)
        {
            this.BackPreState();
        }
        switch (this.currentState)
        {
            case MenuUIManager.UIState.Show3DWeaponOneState:
            case MenuUIManager.UIState.Show3DWeaponTwoState:
                if (this.weaponRotateEnabled)
                {
                    this.SetTouchEvent();
                    this.UpdateFinger();
                }
                return;

            case MenuUIManager.UIState.LoadingState:
                return;
        }
        if ((this.backButtonEnabled && SingletonUnity<UITopMenu>.Instance.NoDialogOpen) && (SingletonUnity<UITopMenu>.Instance.int_5 == 0))
        {
            // The finished-upgrade dialog is offered only when no dialog blocks the back key, the
            // top menu reports NoDialogOpen, and int_5 is 0. It also waits until updateDialogTime has
            // passed. Whenever those checks fail, the else branch pushes updateDialogTime to now,
            // so the delay restarts each time the blocking condition ends.
            if (Singleton<ImportUpdateManager>.Instance.UpdateWaitTimeOk(out this.pendingUpdateWeaponInfo) && ((this.updateDialogTime - UnityEngine.Time.realtimeSinceStartup) < 0f))
            {
                // Dialog type 3 shows the weapon title, and both buttons run
                // UpdateWeaponWaitTimeOk, so either one applies the upgrade. Opening it clears
                // backButtonEnabled, which sends later frames into the else branch and prevents a
                // second dialog.
                object[] args = new object[] { 3, this.pendingUpdateWeaponInfo.Title };
                this.OpenDialog(new Action<object>(this.UpdateWeaponWaitTimeOk), new Action<object>(this.UpdateWeaponWaitTimeOk), args);
            }
        }
        else
        {
            this.updateDialogTime = UnityEngine.Time.realtimeSinceStartup;
        }
    }

    /// <summary>
    /// Eases the current angles toward the targets and writes them as the model's local rotation,
    /// with the roll held fixed. Yaw uses plain Lerp and pitch uses LerpAngle. Example: from yaw 0
    /// to 30 with a factor of 0.167, the first frame gives about 5.
    /// </summary>
    public void UpdateFinger()
    {
        float yaw = Mathf.Lerp(this.currentYaw, this.targetYaw, UnityEngine.Time.deltaTime * this.smoothOrbitSpeed);
        float pitch = Mathf.LerpAngle(this.currentPitch, this.targetPitch, UnityEngine.Time.deltaTime * this.smoothOrbitSpeed);
        this.currentYaw = yaw;
        this.currentPitch = pitch;
        if (this.weaponObject != null)
        {
            this.weaponObject.transform.localRotation = Quaternion.Euler(this.currentPitch, this.currentYaw, this.weaponRoll);
        }
    }

    /// <summary>
    /// Shortcut overloads that animate new parts. The string form reads the saved state for that
    /// table name first.
    /// </summary>
    public void UpdatePart(long weaponState)
    {
        this.UpdatePart(weaponState, true);
    }

    public void UpdatePart(string tableName)
    {
        long weaponState = PlayerDataManager.GetWeaponState(tableName);
        this.UpdatePart(weaponState);
    }

    /// <summary>
    /// Handles the muzzle slot (5), then the magazine (3), then the sight (2). For each slot it
    /// reads the saved level, the upgrade data for that level, and whether the slot can be
    /// upgraded. A slot is rebuilt only when its level changed, its anchor exists, and the slot is
    /// enabled. With data, the part "WeaponUpdate/" plus its weaponName replaces the anchor's
    /// children. Without data, the saved default attachment is put back.
    /// </summary>
    public void UpdatePart(long weaponState, bool animate)
    {
        Hashtable table = new Hashtable();
        int upgrade = PlayerDataManager.GetUpgrade(weaponState, 5);
        WeaponData updateWeaponData = this.currentWeaponData.GetUpdateWeaponData(5, upgrade);
        bool updatePartState = this.currentWeaponData.GetUpdatePartState(5);
        if (((this.muzzleLevel != upgrade) && (this.muzzleParent != null)) && updatePartState)
        {
            if (updateWeaponData != null)
            {
                GameObject part = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("WeaponUpdate/" + updateWeaponData.weaponName)) as UnityEngine.GameObject;
                // Only the first upgrade from level 0 with animate set keeps the original child
                // aside. Otherwise DestoryChild removes the original together with everything else
                // under the anchor.
                if (((this.muzzleLevel == 0) && (this.muzzleParent.childCount > 0)) && animate)
                {
                    this.defaultMuzzlePart = this.muzzleParent.GetChild(0).gameObject;
                    this.defaultMuzzlePart.SetActive(false);
                    this.defaultMuzzlePart.transform.parent = null;
                }
                // The default has already been detached with its parent set to null, so clearing
                // the anchor leaves it intact.
                this.DestoryChild(this.muzzleParent.gameObject);
                part.transform.parent = this.muzzleParent;
                part.transform.localPosition = UnityEngine.Vector3.zero;
                part.transform.localEulerAngles = UnityEngine.Vector3.zero;
                // The muzzle uses muzzleScale from the upgrade data, while the magazine and sight
                // parts use unit scale.
                part.transform.localScale = updateWeaponData.muzzleScale;
                if (animate)
                {
                    // The muzzle part starts 0.2 forward on local z and slides into place in 0.6
                    // seconds. The magazine starts 0.2 below and the sight 0.2 above.
                    part.transform.localPosition = new UnityEngine.Vector3(0f, 0f, 0.2f);
                    table.Clear();
                    table.Add("time", 0.6f);
                    table.Add("islocal", true);
                    table.Add("position", UnityEngine.Vector3.zero);
                    iTween.MoveTo(part, table);
                }
            }
            else
            {
                this.DestoryChild(this.muzzleParent.gameObject);
                if (this.defaultMuzzlePart != null)
                {
                    this.defaultMuzzlePart.transform.parent = this.muzzleParent;
                    this.defaultMuzzlePart.transform.localPosition = UnityEngine.Vector3.zero;
                    this.defaultMuzzlePart.transform.localEulerAngles = UnityEngine.Vector3.zero;
                    this.defaultMuzzlePart.transform.localScale = UnityEngine.Vector3.one;
                    this.defaultMuzzlePart.SetActive(true);
                    if (animate)
                    {
                        this.defaultMuzzlePart.transform.localPosition = new UnityEngine.Vector3(0f, 0f, 0.2f);
                        table.Clear();
                        table.Add("time", 0.6f);
                        table.Add("islocal", true);
                        table.Add("position", Vector3.zero);
                        iTween.MoveTo(this.defaultMuzzlePart, table);
                    }
                }
            }
            // The level is stored even when no part could be built or restored, so the same level
            // is not processed again.
            this.muzzleLevel = upgrade;
        }
        upgrade = PlayerDataManager.GetUpgrade(weaponState, 3);
        updateWeaponData = this.currentWeaponData.GetUpdateWeaponData(3, upgrade);
        updatePartState = this.currentWeaponData.GetUpdatePartState(3);
        if (((this.magazineLevel != upgrade) && (this.magazineParent != null)) && updatePartState)
        {
            if (updateWeaponData != null)
            {
                GameObject part = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("WeaponUpdate/" + updateWeaponData.weaponName)) as UnityEngine.GameObject;
                if (((this.magazineLevel == 0) && animate) && (this.magazineParent.childCount > 0))
                {
                    this.defaultMagazinePart = this.magazineParent.GetChild(0).gameObject;
                    this.defaultMagazinePart.SetActive(false);
                    this.defaultMagazinePart.transform.parent = null;
                }
                this.DestoryChild(this.magazineParent.gameObject);
                part.transform.parent = this.magazineParent;
                part.transform.localPosition = UnityEngine.Vector3.zero;
                part.transform.localEulerAngles = UnityEngine.Vector3.zero;
                part.transform.localScale = UnityEngine.Vector3.one;
                if (animate)
                {
                    part.transform.localPosition = new UnityEngine.Vector3(0f, -0.2f, 0f);
                    table.Clear();
                    table.Add("time", 0.6f);
                    table.Add("islocal", true);
                    table.Add("position", UnityEngine.Vector3.zero);
                    iTween.MoveTo(part, table);
                }
            }
            else
            {
                this.DestoryChild(this.magazineParent.gameObject);
                if (this.defaultMagazinePart != null)
                {
                    this.defaultMagazinePart.transform.parent = this.magazineParent;
                    this.defaultMagazinePart.transform.localPosition = UnityEngine.Vector3.zero;
                    this.defaultMagazinePart.transform.localEulerAngles = UnityEngine.Vector3.zero;
                    this.defaultMagazinePart.transform.localScale = UnityEngine.Vector3.one;
                    this.defaultMagazinePart.SetActive(true);
                    if (animate)
                    {
                        this.defaultMagazinePart.transform.localPosition = new UnityEngine.Vector3(0f, -0.2f, 0f);
                        table.Clear();
                        table.Add("time", 0.6f);
                        table.Add("islocal", true);
                        table.Add("position", UnityEngine.Vector3.zero);
                        iTween.MoveTo(this.defaultMagazinePart, table);
                    }
                }
            }
            this.magazineLevel = upgrade;
        }
        upgrade = PlayerDataManager.GetUpgrade(weaponState, 2);
        updateWeaponData = this.currentWeaponData.GetUpdateWeaponData(2, upgrade);
        updatePartState = this.currentWeaponData.GetUpdatePartState(2);
        if (((this.sightLevel != upgrade) && (this.sightParent != null)) && updatePartState)
        {
            if (updateWeaponData != null)
            {
                GameObject part = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("WeaponUpdate/" + updateWeaponData.weaponName)) as UnityEngine.GameObject;
                if (((this.sightLevel == 0) && animate) && (this.sightParent.childCount > 0))
                {
                    this.defaultSightPart = this.sightParent.GetChild(0).gameObject;
                    this.defaultSightPart.SetActive(false);
                    this.defaultSightPart.transform.parent = null;
                }
                this.DestoryChild(this.sightParent.gameObject);
                part.transform.parent = this.sightParent;
                part.transform.localPosition = UnityEngine.Vector3.zero;
                part.transform.localEulerAngles = UnityEngine.Vector3.zero;
                part.transform.localScale = UnityEngine.Vector3.one;
                if (animate)
                {
                    part.transform.localPosition = new UnityEngine.Vector3(0f, 0.2f, 0f);
                    table.Clear();
                    table.Add("time", 0.6f);
                    table.Add("islocal", true);
                    table.Add("position", UnityEngine.Vector3.zero);
                    iTween.MoveTo(part, table);
                }
            }
            else
            {
                this.DestoryChild(this.sightParent.gameObject);
                if (this.defaultSightPart != null)
                {
                    this.defaultSightPart.transform.parent = this.sightParent;
                    this.defaultSightPart.transform.localPosition = UnityEngine.Vector3.zero;
                    this.defaultSightPart.transform.localEulerAngles = UnityEngine.Vector3.zero;
                    this.defaultSightPart.transform.localScale = UnityEngine.Vector3.one;
                    this.defaultSightPart.SetActive(true);
                    if (animate)
                    {
                        this.defaultSightPart.transform.localPosition = new UnityEngine.Vector3(0f, 0.2f, 0f);
                        table.Clear();
                        table.Add("time", 0.6f);
                        table.Add("islocal", true);
                        table.Add("position", UnityEngine.Vector3.zero);
                        iTween.MoveTo(this.defaultSightPart, table);
                    }
                }
            }
            this.sightLevel = upgrade;
        }
        // Shadows are registered again for all renderers on every call, including calls where no
        // slot changed, so newly attached parts also cast shadows.
        SingletonUnity<CharacterShadow>.Instance.RegisterShadow(this.weaponObject.GetComponentsInChildren<Renderer>(), true);
    }

    public void UpdatePart(string tableName, bool animate)
    {
        long weaponState = PlayerDataManager.GetWeaponState(tableName);
        this.UpdatePart(weaponState, animate);
    }

    /// <summary>
    /// Resolves the five anchors by exact child name. Any anchor not found logs a warning and falls
    /// back to the model root. Must run after each new model is instantiated and before UpdatePart
    /// or GetMoveWeaponPartPosition use the anchors.
    /// </summary>
    public void UpdateWeaponPartTransfrom()
    {
        UnityEngine.GameObject anchor = this.FindChildGameObject(this.weaponObject, "muzzleParent");
        if (anchor == null)
        {
            UnityEngine.Debug.LogWarning("Weapon muzzle Position null!!!!");
            this.muzzleParent = this.weaponObject.transform;
        }
        else
        {
            this.muzzleParent = anchor.transform;
        }
        anchor = this.FindChildGameObject(this.weaponObject, "sightParent");
        if (anchor == null)
        {
            UnityEngine.Debug.LogWarning("Weapon sight Position null!!!!");
            this.sightParent = this.weaponObject.transform;
        }
        else
        {
            this.sightParent = anchor.transform;
        }
        anchor = this.FindChildGameObject(this.weaponObject, "magazineParent");
        if (anchor == null)
        {
            UnityEngine.Debug.LogWarning("Weapon magazine Position null!!!!");
            this.magazineParent = this.weaponObject.transform;
        }
        else
        {
            this.magazineParent = anchor.transform;
        }
        anchor = this.FindChildGameObject(this.weaponObject, "barrelParent");
        if (anchor == null)
        {
            UnityEngine.Debug.LogWarning("Weapon muzzle Position null!!!!");
            this.barrelParent = this.weaponObject.transform;
        }
        else
        {
            this.barrelParent = anchor.transform;
        }
        anchor = this.FindChildGameObject(this.weaponObject, "gunStockParent");
        if (anchor == null)
        {
            UnityEngine.Debug.LogWarning("Weapon magazine Position null!!!!");
            this.gunStockParent = this.weaponObject.transform;
        }
        else
        {
            this.gunStockParent = anchor.transform;
        }
    }

    /// <summary>
    /// Handles both buttons of the type-3 dialog and ignores result. It removes the pending entry
    /// from ImportUpdateManager, raises the part's saved level, and opens the upgrade screen
    /// through the UnknowState path, which reads the same pendingUpdateWeaponInfo. Example: a part
    /// at level 2 is saved as 3.
    /// </summary>
    public void UpdateWeaponWaitTimeOk(object result)
    {
        Singleton<ImportUpdateManager>.Instance.DeletaWeaponInfo(this.pendingUpdateWeaponInfo);
        long weaponState = PlayerDataManager.GetWeaponState(this.pendingUpdateWeaponInfo.TableName);
        int upgrade = PlayerDataManager.GetUpgrade(weaponState, this.pendingUpdateWeaponInfo.Part);
        // The part slot given by Part goes up exactly one level from what is stored now. The new
        // state is then saved under the same table name.
        long newState = PlayerDataManager.SetUpgrade(weaponState, this.pendingUpdateWeaponInfo.Part, upgrade + 1);
        PlayerDataManager.SaveWeaponState(this.pendingUpdateWeaponInfo.TableName, newState);
        this.SetState(MenuUIManager.UIState.ShopWeaponUpgradeState, MenuUIManager.UIState.UnknowState);
        // Set after SetState so that the next finished-upgrade dialog waits at least 2.5 seconds
        // once the menu is unblocked.
        this.updateDialogTime = Time.realtimeSinceStartup + 2.5f;
    }

    public bool BackButtonEnabled
    {
        get { return this.backButtonEnabled; }
    }

    public GameObject WeaponObject
    {
        get { return this.weaponObject; }
    }

    /// <summary>
    /// MainMenuState is first and is therefore the default value of an unset field. NONE and
    /// UnknowState serve only as lastState arguments that select entry paths, and MainSelectState
    /// has no case in SetState or BackPreState.
    /// </summary>
    public enum UIState
    {
        MainMenuState,
        MainSelectState,
        ShowWeaponState,
        ShowMissionState,
        ShopMenuState,
        ShopShowWeaponState,
        ShopWeaponUpgradeState,
        Show3DWeaponOneState,
        Show3DWeaponTwoState,
        LoadingState,
        SpecialOfferWeaponState,
        SpecialOfferState,
        SpecilaPackageInfoState,
        AchievementState,
        NONE,
        UnknowState
    }
}
