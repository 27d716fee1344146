/*
 * Drives the first-person weapon view. It builds the gun, including any upgraded muzzle, magazine
 * and sight parts, and an optional melee weapon under the player camera, then runs an aim state
 * machine held in mSightState. Input arrives through SetTouchEvent, is read once in Update and is
 * cleared at the end of that frame. At the hip (0) or in the sight (1), input becomes Weapon
 * events. While zooming in (2) or out (3), a shared timer animates the weapon pose, the reticle
 * alpha and the sight zoom. Stun grenades and night vision put the gun away through
 * Weapon.SetState, backing out of an active zoom first, and InitPlayer must follow Awake to show
 * the gun and enter the hip state.
 */
using System;
using System.Diagnostics;
using System.Linq;
using UnityEngine;

public class Player : MonoBehaviour
{
    /// <summary>
    /// Gives the bit index in the mUsedProps mask: Drink is bit 0 (value 1) and Battery is bit 1
    /// (value 2).
    /// </summary>
    public enum PropType
    {
        Drink,
        Battery
    }

    /// <summary>
    /// At most one of these is held per frame; Update reads it and then resets it to None.
    /// </summary>
    public enum TouchEvent
    {
        None,
        Shoot,
        Sight,
        Load,
        WalkOne,
        WalkTwo
    }
    /// <summary>
    /// Hip pose of the gun relative to the camera. CreateWeapon replaces WeaponLocalPosition1,
    /// WeaponLocalEuler1 and WeaponLocalPosition2 with values from the weapon data, so only
    /// WeaponLocalEuler2 keeps its initializer.
    /// </summary>
    public Vector3 WeaponLocalPosition1 = new Vector3(0.1215907f, -0.1415291f, 0.6809463f);
    public Vector3 WeaponLocalEuler1 = new Vector3(354.7942f, 348.1429f, 359.8332f);
    public Vector3 WeaponLocalEuler2 = Vector3.zero;
    /// <summary>
    /// Aimed pose. Zoom transitions lerp from the hip pose to this one by mZoomAmount, which is 0
    /// at the hip and 1 when fully aimed.
    /// </summary>
    public Vector3 WeaponLocalPosition2 = new Vector3(-0.00212f, -0.1111f, 0.404f);
    /// <summary>
    /// Length in seconds of the running zoom transition; mTransitionTimer counts up to it, and
    /// their ratio drives the interpolation.
    /// </summary>
    private float mTransitionDuration = 0.5f;
    private GameObject mSightObject;
    private Hand mHandComponent;
    private float mTransitionTimer = 0f;
    private float mSightScale = 1f;
    private int mMoveDirection = 0;
    /// <summary>
    /// Values are -1 inactive (Update has no case for it), 0 hip, 1 in sight, 2 zooming in and 3
    /// zooming out.
    /// </summary>
    private int mSightState = -1;
    /// <summary>
    /// Bit set of the PropType values used so far; for example, using Drink and then Battery gives
    /// 3.
    /// </summary>
    private int mUsedProps = 0;
    /// <summary>
    /// Counts reversals of the current transition so a zoom can change direction only once; it is
    /// reset to 0 when a transition completes.
    /// </summary>
    private int mReverseCount = 0;
    private float mSightPower = 1f;
    /// <summary>
    /// Endpoints of the SmoothLerpTo curve for the running transition. Reversals rewrite them so
    /// the new direction continues from the current zoom.
    /// </summary>
    private float mLerpFrom = 0f;
    private float mLerpTo = 1f;
    private float mZoomAmount = 0f;
    private float mHoldTime = 3f;
    private bool mCanMove = true;
    private bool mNightVisionUsed = false;
    public UIPanel SightObjectPanel;
    /// <summary>
    /// Resource name of the animal whose attack camera clip is already on the camera, so each
    /// animal's clip is loaded only once.
    /// </summary>
    private string mCameraClipAnimal = string.Empty;
    public WeaponTableData mWeaponTableData;
    private bool mIsReady = false;
    private bool mIsAttacking = false;
    private bool mIsLocked = false;
    private Weapon mWeapon;
    /// <summary>
    /// Holds the first event set since the last Update; later events in the same frame are dropped.
    /// </summary>
    private TouchEvent mTouchEvent;
    private InfraredManager.ViewMode mViewMode;
    private StateMachine<Player> mStateMachine;
    private PlayerCamera mPlayerCamera;
    private NearWeapon mNearWeapon;
    private LevelData mLevelData;
    private Vector3 mNearWeaponLocalPosition = new Vector3(0.04027037f, -0.1027838f, 0.6672522f);
    private Vector3 mNearWeaponLocalEuler = new Vector3(355f, 352.6f, 359.84f);

    public bool IsAttacking
    {
        get
        {
            return mIsAttacking;
        }
        set
        {
            mIsAttacking = value;
        }
    }

    public bool IsLocked
    {
        get
        {
            return mIsLocked;
        }
        set
        {
            mIsLocked = value;
        }
    }

    public bool CanMove
    {
        get
        {
            return mCanMove;
        }
        set
        {
            mCanMove = value;
        }
    }

    /// <summary>
    /// True while zooming in either direction, which is also when UpdateIdleToSight or
    /// UpdateSightToIdle runs each frame.
    /// </summary>
    public bool IsSightMoving
    {
        get
        {
            return mSightState == 2 || mSightState == 3;
        }
    }

    public bool IsInSight
    {
        get
        {
            return mSightState == 1;
        }
    }

    public bool IsAtHip
    {
        get
        {
            return mSightState == 0;
        }
    }

    public bool IsMotionMode
    {
        get
        {
            return mLevelData != null && (mLevelData.gameMode == LevelData.GameMode.Motion_Hunt_Mode || mLevelData.gameMode == LevelData.GameMode.Motion_Wave_Mode);
        }
    }

    public bool CanMoveLeft
    {
        get
        {
            return mPlayerCamera != null && mPlayerCamera.CanMoveLeft && CanMove;
        }
    }

    public bool CanMoveRight
    {
        get
        {
            return mPlayerCamera != null && mPlayerCamera.CanMoveRight && CanMove;
        }
    }

    public GameObject SightObject
    {
        get
        {
            return mSightObject;
        }
        set
        {
            mSightObject = value;
        }
    }

    public int MoveDirection
    {
        get
        {
            return mMoveDirection;
        }
        set
        {
            mMoveDirection = value;
        }
    }

    public NearWeapon NearWeapon
    {
        get
        {
            return mNearWeapon;
        }
    }

    public TouchEvent CurrentTouchEvent
    {
        get
        {
            return mTouchEvent;
        }
    }

    public Weapon CurrentWeapon
    {
        get
        {
            return mWeapon;
        }
    }

    public Weapon Weapon
    {
        get
        {
            return CurrentWeapon;
        }
    }

    /// <summary>
    /// True in the sight and during both transitions; false at the hip or when inactive.
    /// </summary>
    public bool isShowReloadAndSight
    {
        get
        {
            return mSightState > 0;
        }
    }

    public bool isUsingProp
    {
        get
        {
            return CurrentWeapon.CurrentStateId == Weapon.THROW_GRENADE_STATE || CurrentWeapon.CurrentStateId == Weapon.NIGHT_VISION_USE;
        }
    }

    /// <summary>
    /// Adds the animal's attack camera clip to the camera's Animation under "attackCamera_" plus
    /// its resource name, creating the Animation component if needed. Animals with attackChance
    /// below 0 are skipped. A failed load leaves the cache unchanged, so the next call tries again.
    /// </summary>
    private void AddClipToPlayerCamera(AnimalData animalData)
    {
        if (mCameraClipAnimal != animalData.resName && animalData.attackChance > -1)
        {
            GameObject cameraAnimObject = Resources.Load("NeedRecord/Animal/" + animalData.resName + "_camera") as GameObject;
            if (cameraAnimObject != null)
            {
                AnimationClip clip = cameraAnimObject.animation.clip;
                GameObject cameraObject = SingletonUnity<PlayerCamera>.Instance.gameObject;
                if (cameraObject.GetComponent<Animation>() == null)
                {
                    cameraObject.AddComponent<Animation>();
                }
                cameraObject.animation.AddClip(clip, "attackCamera_" + animalData.resName);
                cameraObject.animation.playAutomatically = false;
                mCameraClipAnimal = animalData.resName;
            }
        }
    }

    public void AddUseProp(PropType propType)
    {
        // Setting a bit that is already set changes nothing, so repeated use of the same prop has
        // no further effect on the mask.
        mUsedProps |= 1 << (int)propType;
    }

    /// <summary>
    /// Acts on the zoom only while the reticle is ignored, which IdleToSight sets and zooming out
    /// clears. During a zoom-in (state 2) it only replaces the duration, because IsAttacking, set
    /// below, makes UpdateIdleToSight reverse on its next frame using that duration. In the other
    /// states it starts a zoom-out directly.
    /// </summary>
    public void AttackChangeSightTurnState(float delay)
    {
        if (CurrentWeapon.IgnoreReticle && mSightState != 2)
        {
            SightToIdle(delay);
        }
        else if (CurrentWeapon.IgnoreReticle)
        {
            mTransitionDuration = delay;
        }
        IsAttacking = true;
    }

    private void Awake()
    {
        // Holding -1 keeps Update idle until InitPlayer calls SetWeaponIn.
        mSightState = -1;
        mPlayerCamera = SingletonUnity<PlayerCamera>.Instance;
        string currentUseWeapon = PlayerDataManager.GetCurrentUseWeapon();
        mWeaponTableData = DataManager.GetWeaponTableData(currentUseWeapon);
        LevelManager levelManager = SingletonDontDestoryUnity<GameManger>.Instance.LevelManager;
        mLevelData = levelManager.CurrentLevelData;
        WeaponData weaponData = mWeaponTableData.CurrentData;
        if (mHandComponent == null)
        {
            mHandComponent = gameObject.AddComponent<Hand>();
        }
        // Must come before the transform setup below, because CreateWeapon assigns mWeapon and
        // overwrites the hip and aim poses from the weapon data.
        CreateWeapon(weaponData);
        mWeapon.transform.parent = SingletonUnity<PlayerCamera>.Instance.transform;
        mWeapon.transform.localPosition = WeaponLocalPosition1;
        mWeapon.transform.localEulerAngles = WeaponLocalEuler1;
        mHandComponent.mHand.transform.parent = SingletonUnity<PlayerCamera>.Instance.transform;
        // The hand is moved to the gun's world position before AttachToWeapon binds it.
        mHandComponent.mHand.transform.position = mWeapon.transform.position;
        mHandComponent.AttachToWeapon(mWeapon.gameObject);
        // The gun stays hidden until InitPlayer shows it.
        SetWeaponVisual(false);
        CreateNearWeapon();
        IsLocked = false;
    }

    public void ChangeSightTurnState()
    {
        // Passing -1 makes SightToIdle use the weapon's animTime as the duration.
        SightToIdle(-1f);
    }

    public void ChangeWeapon(float delayTime)
    {
        // The delay is the only argument passed with the weapon-out state here.
        object[] array = new object[]
        {
            delayTime
        };
        CurrentWeapon.SetState(Weapon.WEAPON_OUT_STATE, array);
    }

    private void CreateNearWeapon()
    {
        // The melee weapon is created only above the Low performance level, in levels with
        // attackPlayerValue of 0 or more, and outside both motion modes. Otherwise mNearWeapon
        // stays null, which SetNearWeaponVisual tolerates.
        if (Singleton<PerformanceManager>.Instance.GetCurrentPerFormanceLevel() == PerformanceManager.PerformanceLevel.Low)
        {
            UnityEngine.Debug.Log("Test");
        }
        else
        {
            LevelManager levelManager = SingletonDontDestoryUnity<GameManger>.Instance.LevelManager;
            if (levelManager.CurrentLevelData.attackPlayerValue >= 0 && levelManager.CurrentLevelData.gameMode != LevelData.GameMode.Motion_Hunt_Mode && levelManager.CurrentLevelData.gameMode != LevelData.GameMode.Motion_Wave_Mode)
            {
                // Reuses an existing instance, so a repeated call only repositions it.
                if (mNearWeapon == null)
                {
                    mNearWeapon = (UnityEngine.Object.Instantiate(Resources.Load("NeedRecord/Weapon/melee_axe1")) as GameObject).GetComponent<NearWeapon>();
                }
                mNearWeapon.transform.parent = SingletonUnity<PlayerCamera>.Instance.transform;
                mNearWeapon.transform.localPosition = mNearWeaponLocalPosition;
                mNearWeapon.transform.localEulerAngles = mNearWeaponLocalEuler;
                mNearWeapon.SetWeaponVisual(false);
                mNearWeapon.SetState(3);
                // Preloads the camera clip for the level's target animal so PlayCameraAnim does
                // not have to load it during the attack.
                AnimalData animData = DataManager.GetAnimData(levelManager.CurrentLevelData.target);
                AddClipToPlayerCamera(animData);
                UnityEngine.Debug.Log("CreateNearWeapon");
            }
        }
    }


    private void CreateWeapon(WeaponData weaponData)
    {
        string weaponName = weaponData.weaponName;
        // Instantiates a copy of the factory asset; the loaded asset is released with Unload at
        // the end, once the copy exists.
        GameObject gameObject = UnityEngine.Object.Instantiate(Singleton<WeaponFactroy>.Instance.LoadAsset(weaponName)) as GameObject;
        if (gameObject != null)
        {
            mWeapon = gameObject.AddComponent<Weapon>();
        }
        // Parts are swapped before InitWeapon runs. UpdatePart calls mWeapon.SetBulletTransform,
        // so mWeapon must already be assigned.
        UpdatePart(gameObject, weaponData.tableName);
        mWeapon.Player = this;
        mWeapon.InitWeapon(weaponData);
        // Replaces the field defaults; the aimed rotation WeaponLocalEuler2 is not taken from the
        // data.
        WeaponLocalEuler1 = new Vector3(weaponData.oneEulerX, weaponData.oneEulerY, weaponData.oneEulerZ);
        WeaponLocalPosition1 = new Vector3(weaponData.onePosX, weaponData.onePosY, weaponData.onePosZ);
        WeaponLocalPosition2 = new Vector3(weaponData.twoPosX, weaponData.twoPosY, weaponData.twoPosZ);
        Singleton<WeaponFactroy>.Instance.Unload(weaponName);
    }

    private void DestoryChild(GameObject parentObject)
    {
        if (parentObject != null)
        {
            // GetComponentsInChildren includes the parent's own Transform, which is skipped so
            // only descendants are removed.
            Transform[] componentsInChildren = parentObject.GetComponentsInChildren<Transform>();
            for (int i = 0; i < componentsInChildren.Length; i++)
            {
                if (componentsInChildren[i].gameObject != parentObject)
                {
                    // Immediate destruction empties the slot before UpdatePart parents the new
                    // part under it in the same frame.
                    UnityEngine.Object.DestroyImmediate(componentsInChildren[i].gameObject);
                }
            }
        }
    }

    /// <summary>
    /// Destroy is deferred to the end of the frame. Each object is checked separately because the
    /// melee weapon may never have been created.
    /// </summary>
    public void DestroyWeapon()
    {
        if (mWeapon != null)
        {
            UnityEngine.Object.Destroy(mWeapon.gameObject);
        }
        if (mHandComponent != null)
        {
            UnityEngine.Object.Destroy(mHandComponent.mHand);
        }
        if (mNearWeapon != null)
        {
            UnityEngine.Object.Destroy(mNearWeapon.gameObject);
        }
    }

    public void FinishAttackState()
    {
        IsAttacking = false;
    }

    /// <summary>
    /// Starts zooming in. A negative delay means the weapon's animTime, and Drink halves the
    /// result; for example, 0.6 s becomes 0.3 s. Resetting the timer, the lerp endpoints and the
    /// zoom to 0 makes UpdateIdleToSight start from the hip pose.
    /// </summary>
    public void IdleToSight(float delay)
    {
        mTransitionTimer = 0f;
        mTransitionDuration = delay;
        if (delay < 0f)
        {
            mTransitionDuration = CurrentWeapon.WeaponData.animTime;
        }
        if (IsUseProp(PropType.Drink))
        {
            mTransitionDuration /= 2f;
        }
        CurrentWeapon.IgnoreReticle = true;
        CurrentWeapon.StopAnim();
        mSightScale = 1f;
        mSightPower = Mathf.Min(mWeapon.Sight.CurrentPower, 1.5f);
        mSightState = 2;
        mLerpFrom = 0f;
        mLerpTo = 1f;
        mZoomAmount = 0f;
    }

    /// <summary>
    /// Re-parents the gun and hand to the camera and reattaches the hand, which is needed after
    /// UseNearWeapon moved the hand to the melee weapon. It then enters the hip state.
    /// </summary>
    public void InitPlayer()
    {
        mWeapon.transform.parent = SingletonUnity<PlayerCamera>.Instance.transform;
        mWeapon.transform.localPosition = WeaponLocalPosition1;
        mWeapon.transform.localEulerAngles = WeaponLocalEuler1;
        mHandComponent.mHand.transform.parent = SingletonUnity<PlayerCamera>.Instance.transform;
        mHandComponent.mHand.transform.position = mWeapon.transform.position;
        mHandComponent.AttachToWeapon(mWeapon.gameObject);
        SetWeaponVisual(true);
        SetWeaponIn();
    }

    

    /// <summary>
    /// Props can't start while the gun is going in or out, while it is already throwing or using
    /// night vision, or while an attack is running.
    /// </summary>
    public bool isCanUseProp()
    {
        return CurrentWeapon.CurrentStateId != Weapon.WEAPON_IN_STATE && CurrentWeapon.CurrentStateId != Weapon.WEAPON_OUT_STATE && CurrentWeapon.CurrentStateId != Weapon.THROW_GRENADE_STATE && CurrentWeapon.CurrentStateId != Weapon.NIGHT_VISION_USE && !IsAttacking;
    }

    public bool IsUseProp(PropType propType)
    {
        // Masks the prop's bit; for example, mUsedProps 2 tested for Drink (bit value 1) gives 0,
        // which returns false.
        return (mUsedProps & 1 << (int)propType) > 0;
    }

    /// <summary>
    /// Returns to -1 so Update stops handling input after the closing sequence.
    /// </summary>
    public void LastShowFinish()
    {
        mSightState = -1;
        SetWeaponVisual(false);
    }

    /// <summary>
    /// Shows the gun without the reticle or scope overlay and resets its position for the closing
    /// sequence; LastShowFinish hides it again.
    /// </summary>
    public void LastShowStart()
    {
        mWeapon.SightReticle.Alpha = 0f;
        SightObject.SetActiveRecursively(false);
        SetWeaponVisual(true);
        CurrentWeapon.SetWeaponOriginPosition();
    }

    /// <summary>
    /// Hides everything and sets state -1 so no further input or zoom is processed.
    /// </summary>
    public void LevelEnd()
    {
        mWeapon.SightReticle.Alpha = 0f;
        SetWeaponVisual(false);
        SetNearWeaponVisual(false);
        mSightState = -1;
        SightObject.SetActiveRecursively(false);
    }

    public void PlayCameraAnim(AnimalData animalData)
    {
        AddClipToPlayerCamera(animalData);
        // The clip name matches the one AddClipToPlayerCamera registers, which adds the clip first
        // if it isn't cached for this animal.
        SingletonUnity<PlayerCamera>.Instance.gameObject.animation.Play("attackCamera_" + animalData.resName);
    }

    public void ReturnToSight()
    {
        // Zooms back in only while the level is Playing and no attack is running; -1 uses the
        // weapon's animTime.
        if (SingletonDontDestoryUnity<GameManger>.Instance.LevelManager.CurrentLeveState == LevelManager.LevelState.Playing && !IsAttacking)
        {
            IdleToSight(-1f);
        }
    }

    public void ReturnToSight(float idleTime)
    {
        if (SingletonDontDestoryUnity<GameManger>.Instance.LevelManager.CurrentLeveState == LevelManager.LevelState.Playing && !IsAttacking)
        {
            IdleToSight(idleTime);
        }
    }

    /// <summary>
    /// The hand follows the visibility even when no melee weapon exists.
    /// </summary>
    public void SetNearWeaponVisual(bool visible)
    {
        if (mNearWeapon != null)
        {
            mNearWeapon.SetWeaponVisual(visible);
        }
        mHandComponent.SetVisual(visible);
    }

    public void SetTouchEvent(TouchEvent touchEvent)
    {
        SetTouchEvent(touchEvent, 0f);
    }

    public void SetTouchEvent(TouchEvent touchEvent, float delayTime)
    {
        // Keeps only the first event of the frame; Update resets it to None after handling.
        if (mTouchEvent == TouchEvent.None)
        {
            mTouchEvent = touchEvent;
        }
    }

    public void SetWeaponAnimStop()
    {
        CurrentWeapon.SetPlayAnimSpeed(0f);
    }

    /// <summary>
    /// Enters the hip state with the reticle fully visible and sends the WeaponIn event.
    /// </summary>
    public void SetWeaponIn()
    {
        SetWeaponVisual(true);
        mSightState = 0;
        CurrentWeapon.SightReticle.Alpha = 1f;
        CurrentWeapon.IgnoreReticle = false;
        CurrentWeapon.SetCurrentState(Weapon.EventState.WeaponIn);
    }

    public void SetWeaponVisual(bool visible)
    {
        mWeapon.SetWeaponVisual(visible);
        mHandComponent.SetVisual(visible);
    }

    /// <summary>
    /// Switching to melee hides the gun and reticle and turns infrared off through
    /// UseNightVision(false). Switching back hides the melee weapon, restores the gun through
    /// InitPlayer and forces the weapon-in state.
    /// </summary>
    public void ShowNearWeapon(bool show)
    {
        if (show)
        {
            SetWeaponVisual(false);
            UseNearWeapon();
            mWeapon.SightReticle.Alpha = 0f;
            UseNightVision(false);
        }
        else
        {
            SetNearWeaponVisual(false);
            InitPlayer();
            CurrentWeapon.SetState(Weapon.WEAPON_IN_STATE);
            mWeapon.SightReticle.Alpha = 1f;
        }
    }

    /// <summary>
    /// Starts zooming out. A negative duration means animTime, a result of zero or less falls back
    /// to 0.4 s, and Drink halves it; for example, an animTime of 0 gives 0.4 s, then 0.2 s.
    /// </summary>
    public void SightToIdle(float duration)
    {
        mLerpFrom = 0f;
        mLerpTo = 1f;
        mZoomAmount = 0f;
        mTransitionTimer = 0f;
        mTransitionDuration = duration;
        if (duration < 0f)
        {
            mTransitionDuration = CurrentWeapon.WeaponData.animTime;
        }
        if (mTransitionDuration <= 0f)
        {
            UnityEngine.Debug.LogWarning("sight to idle Data erro!!!");
            mTransitionDuration = 0.4f;
        }
        if (IsUseProp(PropType.Drink))
        {
            mTransitionDuration /= 2f;
        }
        CurrentWeapon.Sight.SetToIdle();
        // With a scope, the overlay is removed and the gun model shown at once rather than at the
        // end, and the field of view returns to power 1.
        if (CurrentWeapon.SightType == Sight.SightType.Scope)
        {
            SightObject.SetActiveRecursively(false);
            SetWeaponVisual(true);
            SingletonUnity<PlayerCamera>.Instance.SetFovFromPower(1f);
        }
        // Clears the camera shake applied on reaching the sight, so it stops while leaving.
        SingletonUnity<PlayerCamera>.Instance.ShakeAmount = 0f;
        mSightState = 3;
    }

    public void StartAttack()
    {
        IsAttacking = true;
    }

    public void ThrowStunGrenade(float delayTime)
    {
        // Outside the sight and the zoom-in (states -1, 0 or 3), the weapon goes out directly with
        // a trailing 0. Otherwise it gets a trailing 1, and a zoom-out runs at half the animTime,
        // at least 0.1 s; for example, animTime 0.5 gives 0.25 s and 0.1 gives 0.1 s.
        if (mSightState != 1 && mSightState != 2)
        {
            object[] array = new object[3]
            {
				delayTime,
				1,
				0
            };
            CurrentWeapon.SetState(Weapon.WEAPON_OUT_STATE, array);
        }
        else
        {
            object[] array = new object[3]
            {
				delayTime,
				1,
				1
            };
            CurrentWeapon.SetState(Weapon.WEAPON_OUT_STATE, array);
            float idleTime = Mathf.Max(CurrentWeapon.WeaponData.animTime * 0.5f, 0.1f);
            SightToIdle(idleTime);
        }
    }

    private void Update()
    {
        // States 2 and 3 read CurrentTouchEvent inside their transition updates, so the reset
        // after the switch must stay last.
        switch (mSightState)
        {
            case 0:
                switch (CurrentTouchEvent)
                {
                    case TouchEvent.Shoot:
                        CurrentWeapon.SetCurrentState(Weapon.EventState.Shoot);
                        break;
                    case TouchEvent.Sight:
                        // Aiming starts only when the weapon is idle; otherwise the tap is lost
                        // when the event is cleared.
                        if (CurrentWeapon.IsIdle)
                        {
                            IdleToSight(-1f);
                        }
                        break;
                    case TouchEvent.Load:
                        CurrentWeapon.SetCurrentState(Weapon.EventState.Load);
                        break;
                    case TouchEvent.WalkOne:
                        // Walk events are ignored in the motion game modes.
                        if (!IsMotionMode)
                        {
                            CurrentWeapon.SetCurrentState(Weapon.EventState.WalkOne);
                        }
                        break;
                    case TouchEvent.WalkTwo:
                        if (!IsMotionMode)
                        {
                            CurrentWeapon.SetCurrentState(Weapon.EventState.WalkTwo);
                        }
                        break;
                }
                // The camera moves only at the hip, and never in motion modes.
                if (CanMove && !IsMotionMode)
                {
                    SingletonUnity<PlayerCamera>.Instance.Move(MoveDirection);
                }
                break;
            case 1:
                switch (CurrentTouchEvent)
                {
                    case TouchEvent.Shoot:
                        CurrentWeapon.SetCurrentState(Weapon.EventState.Shoot);
                        break;
                    case TouchEvent.Sight:
                        // Leaving the sight also requires an idle weapon.
                        if (CurrentWeapon.IsIdle)
                        {
                            SightToIdle(-1f);
                        }
                        break;
                    case TouchEvent.Load:
                        CurrentWeapon.SetCurrentState(Weapon.EventState.Load);
                        break;
                }
                break;
            case 2:
                UpdateIdleToSight();
                break;
            case 3:
                UpdateSightToIdle();
                break;
        }
        // Clears the event so each touch acts for one frame only.
        mTouchEvent = TouchEvent.None;
    }

    public void UpdateIdleToSight()
    {
        // An attack during a zoom-in turns it into a zoom-out once, keeping mTransitionDuration.
        // mLerpFrom is set so that 1 - mLerpFrom equals the current zoom, which UpdateSightToIdle
        // subtracts from 1.
        if (IsAttacking && mReverseCount == 0)
        {
            mReverseCount++;
            mSightState = 3;
            mLerpFrom = 1f - mZoomAmount;
            mLerpTo = 1f;
            mTransitionTimer = 0f;
        }
        else if (CurrentTouchEvent == TouchEvent.Sight && mReverseCount == 0)
        {
            mReverseCount++;
            mSightState = 3;
            mLerpFrom = 1f - mZoomAmount;
            mLerpTo = 1f;
            // A second Sight tap reverses with a duration equal to the time already spent; for
            // example, a tap 0.2 s into a 0.5 s zoom-in makes the return last 0.2 s.
            mTransitionDuration = mTransitionTimer;
            mTransitionTimer = 0f;
        }
        else
        {
            // The timer is clamped so the ratio passed to SmoothLerpTo never exceeds 1.
            mTransitionTimer += Time.deltaTime;
            if (mTransitionTimer > mTransitionDuration)
            {
                mTransitionTimer = mTransitionDuration;
            }
            mZoomAmount = MathUtil.SmoothLerpTo(mLerpFrom, mLerpTo, mTransitionTimer / mTransitionDuration);
            mWeapon.transform.localPosition = Vector3.Lerp(WeaponLocalPosition1, WeaponLocalPosition2, mZoomAmount);
            mWeapon.transform.localRotation = Quaternion.Slerp(Quaternion.Euler(WeaponLocalEuler1), Quaternion.Euler(WeaponLocalEuler2), mZoomAmount);
            // The second argument is true for every sight type except Scope.
            CurrentWeapon.Sight.SetZoomAmount(mZoomAmount, CurrentWeapon.SightType != Sight.SightType.Scope);
            // The reticle fades as the zoom grows; for example, a zoom of 0.25 gives alpha 0.75.
            CurrentWeapon.SightReticle.Alpha = 1f - mZoomAmount;
            if (mTransitionTimer >= mTransitionDuration)
            {
                mReverseCount = 0;
                // With a scope, the overlay appears and the gun model hides only once fully aimed.
                if (CurrentWeapon.SightType == Sight.SightType.Scope)
                {
                    NGUITools.SetActive(SightObject, true);
                    SetWeaponVisual(false);
                }
                // Drink suppresses the weapon's sight shake.
                if (!IsUseProp(PropType.Drink))
                {
                    SingletonUnity<PlayerCamera>.Instance.ShakeAmount = CurrentWeapon.WeaponData.Shake;
                }
                mSightState = 1;
                CurrentWeapon.Sight.SetToSight();
            }
        }
    }

    private void UpdatePart(GameObject weaponObject, string tableName)
    {
        // One stored state per weapon table feeds GetUpgrade for each part slot: slot 5 goes under
        // muzzleParent, 3 under magazineParent and 2 under sightParent. A part is swapped only
        // when GetUpdateWeaponData returns data and GetUpdatePartState reports that slot as
        // enabled.
        long weaponState = PlayerDataManager.GetWeaponState(tableName);
        int upgrade = PlayerDataManager.GetUpgrade(weaponState, 5);
        WeaponData updateWeaponData = mWeaponTableData.GetUpdateWeaponData(5, upgrade);
        bool updatePartState = mWeaponTableData.GetUpdatePartState(5);
        GameObject partParent = TransformUtil.FindChildGameObject(weaponObject, "muzzleParent");
        if (partParent != null)
        {
            // The muzzle parent is the default bullet origin. It is replaced below when an
            // upgraded muzzle with a mesh is fitted.
            mWeapon.SetBulletTransform(partParent.transform);
        }
        if (updateWeaponData != null && updatePartState)
        {
            GameObject muzzlePart = UnityEngine.Object.Instantiate(Resources.Load("WeaponUpdate/" + updateWeaponData.weaponName)) as GameObject;
            DestoryChild(partParent);
            muzzlePart.transform.parent = partParent.transform;
            muzzlePart.transform.localPosition = Vector3.zero;
            muzzlePart.transform.localEulerAngles = Vector3.zero;
            muzzlePart.transform.localScale = updateWeaponData.muzzleScale;
            Mesh sharedMesh = muzzlePart.GetComponent<MeshFilter>().sharedMesh;
            if (sharedMesh != null)
            {
                // The bullet origin is pushed forward by the mesh's bounds depth; for example, a
                // size.z of 0.2 puts it 0.2 units along muzzleParent's forward. It takes
                // muzzleParent's rotation and sits beside it under the same parent.
                float z = sharedMesh.bounds.size.z;
                GameObject bulletOrigin = new GameObject();
                bulletOrigin.transform.position = partParent.transform.position + partParent.transform.forward * z;
                bulletOrigin.transform.rotation = partParent.transform.rotation;
                bulletOrigin.transform.parent = partParent.transform.parent;
                mWeapon.SetBulletTransform(bulletOrigin.transform);
            }
        }

        upgrade = PlayerDataManager.GetUpgrade(weaponState, 3);
        updateWeaponData = mWeaponTableData.GetUpdateWeaponData(3, upgrade);
        updatePartState = mWeaponTableData.GetUpdatePartState(3);
        if (updateWeaponData != null && updatePartState)
        {
            GameObject magazinePart = UnityEngine.Object.Instantiate(Resources.Load("WeaponUpdate/" + updateWeaponData.weaponName)) as GameObject;
            partParent = TransformUtil.FindChildGameObject(weaponObject, "magazineParent");
            DestoryChild(partParent);
            magazinePart.transform.parent = partParent.transform;
            magazinePart.transform.localPosition = Vector3.zero;
            magazinePart.transform.localEulerAngles = Vector3.zero;
        }
        upgrade = PlayerDataManager.GetUpgrade(weaponState, 2);
        updateWeaponData = mWeaponTableData.GetUpdateWeaponData(2, upgrade);
        updatePartState = mWeaponTableData.GetUpdatePartState(2);
        if (updateWeaponData != null && updatePartState)
        {
            GameObject sightPart = UnityEngine.Object.Instantiate(Resources.Load("WeaponUpdate/" + updateWeaponData.weaponName)) as GameObject;
            partParent = TransformUtil.FindChildGameObject(weaponObject, "sightParent");
            DestoryChild(partParent);
            sightPart.transform.parent = partParent.transform;
            sightPart.transform.localPosition = Vector3.zero;
            sightPart.transform.localEulerAngles = Vector3.zero;
        }
    }

    /// <summary>
    /// Zooming out sets the zoom to 1 minus the curve, so with mLerpFrom 0 and mLerpTo 1 it falls
    /// from 1 to 0 as the timer runs.
    /// </summary>
    public void UpdateSightToIdle()
    {
        // A Sight tap flips this to a zoom-in once, starting the curve at the current zoom and
        // lasting as long as the zoom-out had already run.
        if (CurrentTouchEvent == TouchEvent.Sight && mReverseCount == 0)
        {
            mReverseCount++;
            mSightState = 2;
            mLerpFrom = mZoomAmount;
            mLerpTo = 1f;
            mTransitionDuration = mTransitionTimer;
            mTransitionTimer = 0f;
        }
        else
        {
            mTransitionTimer += Time.deltaTime;
            if (mTransitionTimer > mTransitionDuration)
            {
                mTransitionTimer = mTransitionDuration;
            }
            mZoomAmount = 1f - MathUtil.SmoothLerpTo(mLerpFrom, mLerpTo, mTransitionTimer / mTransitionDuration);
            mWeapon.transform.localPosition = Vector3.Lerp(WeaponLocalPosition1, WeaponLocalPosition2, mZoomAmount);
            mWeapon.transform.localRotation = Quaternion.Slerp(Quaternion.Euler(WeaponLocalEuler1), Quaternion.Euler(WeaponLocalEuler2), mZoomAmount);
            CurrentWeapon.Sight.SetZoomAmount(mZoomAmount, CurrentWeapon.SightType != Sight.SightType.Scope);
            CurrentWeapon.SightReticle.Alpha = 1f - mZoomAmount;
            // On completion, the field of view resets and the hip state is entered, after which
            // Update resumes input handling.
            if (mTransitionTimer >= mTransitionDuration)
            {
                mReverseCount = 0;
                SingletonUnity<PlayerCamera>.Instance.SetFovFromPower(1f);
                mSightState = 0;
            }
            // Cleared on every non-reversing frame, so AttackChangeSightTurnState stops acting
            // once the zoom-out is under way.
            CurrentWeapon.IgnoreReticle = false;
        }
    }

    /// <summary>
    /// Moves the hand onto the melee weapon and puts it in state 0 before showing it; InitPlayer is
    /// what moves the hand back.
    /// </summary>
    private void UseNearWeapon()
    {
        mHandComponent.mHand.transform.parent = SingletonUnity<PlayerCamera>.Instance.transform;
        mHandComponent.AttachToWeapon(mNearWeapon.gameObject);
        mHandComponent.mHand.transform.position = mNearWeapon.transform.position;
        mNearWeapon.SetState(0);
        SetNearWeaponVisual(true);
    }

    public void UseNightVision(bool enable)
    {
        // Follows the same handoff as ThrowStunGrenade, with 2 as the middle argument and a
        // minimum zoom-out of 0.15 s.
        float delayTime = 0.2f;
        if (enable)
        {
            // Without sight power, the weapon is left unchanged and only a message is shown.
            if (CurrentWeapon.Sight.HasPower)
            {
                if (mSightState != 1 && mSightState != 2)
                {
                    object[] array = new object[3]
                    {
						delayTime,
						2,
						0
                    };
                    CurrentWeapon.SetState(Weapon.WEAPON_OUT_STATE, array);
                }
                else
                {
                    object[] array = new object[3]
                    {
						delayTime,
						2,
						1
                    };
                    CurrentWeapon.SetState(Weapon.WEAPON_OUT_STATE, array);
                    float idleTime = Mathf.Max(CurrentWeapon.WeaponData.animTime * 0.5f, 0.15f);
                    SightToIdle(idleTime);
                }
                mNightVisionUsed = true;
            }
            else
            {
                SingletonDontDestoryUnity<GameManger>.Instance.Toatast("Overheated. Wait for TVG cooling down. Try Efficient Coolant!");
            }
        }
        else
        {
            // Disabling only switches the sight's infrared off, with no weapon state change or
            // zoom-out.
            CurrentWeapon.Sight.SightInfraredEnable(false);
        }
    }

    public void UseStunGrenade()
    {
        // Uses a fixed 0.2 s delay.
        ThrowStunGrenade(0.2f);
    }
}
