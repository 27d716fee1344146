/*
 * Drives a first-person weapon: it plays and times legacy Animation clips for each WeaponAnimType,
 * tracks the magazine count, and resolves shots by raycasting from the player camera. Awake finds
 * the Animation component and registers eleven states in a StateMachine keyed by the integer
 * constants at the end, starting in NONE_STATE. Update ticks that machine and the Sight each
 * frame, then clears the one-frame event state. InitWeapon must run before shooting or reloading,
 * because it sets the weapon data, level data, audio data, sight and reticle that those paths
 * read. PlayAnim and RewindAnim record the current AnimationState, and the speed, timing and done
 * checks then act on it.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 武器
/// </summary>
public class Weapon : MonoBehaviour 
{
	/// <summary>
	/// Each member's integer value indexes animationNames, so the order here must match that array
	/// entry by entry; a new member needs a clip name at the same position.
	/// </summary>
	public enum WeaponAnimType
	{
		Beloaded,
		Dartle,
		DartleEnd,
		DartlenStart,
		Idle,
		Move,
		MoveEnd,
		MoveStart,
		PullBolt,
		Shoot,
        TakeOut,
        BeloadedStart,
        BeloadEnd,
        Stungrenade,
        Telescope,
    }

    /// <summary>
    /// A one-frame event flag: SetCurrentState keeps only the first event set, and Update resets it
    /// to None after the state machine has run.
    /// </summary>
    public enum EventState
    {
        None,
        Shoot,
        Load,
        WalkOne,
        WalkTwo,
        WeaponIn,
    }

	/// <summary>
	/// Clip names looked up in the Animation component through (int)WeaponAnimType; there are 15
	/// entries for the 15 enum members.
	/// </summary>
	private string[] animationNames = { "Beloaded", "Dartle", "DartleEnd","DartleStart","Idle","Move",
	"MoveEnd","MoveStart","PullBolt","Shoot","Takeout","BeloadedStart","BeloadedEnd","stungrenade","telescope"};

	/// <summary>
	/// The state of the clip most recently started by PlayAnim or RewindAnim, or null if that clip
	/// was missing; speed, time and done checks all act on it.
	/// </summary>
	private AnimationState animationState;
    /// <summary>
    /// The visibility last applied, so SetWeaponVisual only touches the renderers when the value
    /// changes.
    /// </summary>
    private bool isVisible = true;

    public Transform BulletTransform;
	public Transform CartridgePlaceTransform;

    public Transform StungrenadeBodyTransform;
    public Transform StungrenadeRingTransform;
    public Transform NightVisionTransform;

    /// <summary>
    /// Set in Awake: true when the Animation was found on a child, in which case orginal1 and
    /// orgianl2 hold that first child's local position and Euler angles.
    /// </summary>
    public bool isHasChild = false;
    public Vector3 orginal1;
    public Vector3 orgianl2;
    /// <summary>
    /// Shoot clears this first and sets it when a hit reports a shadow-eye list; in that case the
    /// shot sound, hit processing and flee are all skipped.
    /// </summary>
    public bool isNeedStopShot = false;

    /// <summary>
    /// Set to the requested clip name even when the clip is missing and animationState ends up
    /// null.
    /// </summary>
    public string mCurrentAnimationName;
    public AnimationState CurrentAnimationState
    {
        get { return animationState; }
    }

    //武器射击设置位置
    public void SetWeaponOriginPosition()
    {
        // SemiAuto and NoAuto weapons hold the first frame of the Shoot clip; Auto and Burst hold
        // the first frame of DartleStart. A fade of 0 makes PlayAnim use Play, and speed 0 with
        // time 0 freezes that pose.
        if(weaponData.weaponAction == WeaponData.WeaponAction.SemiAuto
            ||weaponData.weaponAction == WeaponData.WeaponAction.NoAuto)
        {
            PlayAnim(WeaponAnimType.Shoot, WrapMode.Once, 0f);
        }
        else
        {
            PlayAnim(WeaponAnimType.DartlenStart, WrapMode.Once, 0f);
        }
        if (animationState != null)
        {
            animationState.speed = 0f;
            animationState.time = 0f;
        }
    }

    //武器射击设置位置
    public void SetWeaponOriginPositionIdle()
    {
        // Same freeze as above, but on the first frame of the Idle clip.
        PlayAnim(WeaponAnimType.Idle, WrapMode.Once, 0f);
        if (animationState != null)
        {
            animationState.speed = 0f;
            animationState.time = 0f;
        }
    }

    //动画播放
    public void SetPlayAnimSpeed(float speed)
    {
        // Only the current clip is affected; a negative value plays it backwards. PlayAnim resets
        // the speed to 1, so call this after it.
        if (animationState != null)
        {
            animationState.speed = speed;
        }
    }

    //动画播放
    public void SetAnimSpeed(float speed)
    {
        if (animationState != null)
        {
            animationState.speed = speed;
        }
    }

    public void SetBulletTransform(Transform bulletTransform)
    {
        BulletTransform = bulletTransform;
    }

    /// <summary>
    /// 动画置为武器开镜用
    /// </summary>
    public void ReturnShotPosition()
    {
        // Applies the shoot pose built from the weapon data's one* values in InitWeapon; before
        // InitWeapon both vectors are zero.
        transform.localPosition = shootLocalPosition;
        transform.localEulerAngles = shootLocalRotation;
    }

	public WeaponData.WeaponType WeaponType
	{
		get { return WeaponData.weaponType; }
	}

	public Sight.SightType SightType
	{
		get { return WeaponData.sightType; }
	}

	public bool IgnoreReticle
	{
		get { return ignoreReticle; }
		set { ignoreReticle = value; }
	}

	/// <summary>
	/// CurrentStateId is -1 when there is no state machine, so this is false then.
	/// </summary>
	public bool IsIdle
	{
		get { return CurrentStateId == IDLE_STATE; }
	}

	public bool IsNoAuto 
	{
		get
		{
            return weaponData.weaponAction == WeaponData.WeaponAction.NoAuto;
        }
	}

    public WeaponData.MagazineType MagazineType
    {
        get
        {
            return WeaponData.magazinType;
        }
    }

	/// <summary>
	/// Counts at or below zero are empty.
	/// </summary>
	public bool IsMagazineEmpty 
	{
		get
		{ 
			return this.currentMagazineBulletNum <= 0;
		}
	}
	
	/// <summary>
	/// Uses &gt;= so any count above capacity also reads as full; with a capacity of 0 a weapon is
	/// both empty and full.
	/// </summary>
	public bool IsMagazineFull 
	{
		get
		{ 
			return this.currentMagazineBulletNum >= this.weaponData.magazineCapacity;
		}
	}

	/// <summary>
	/// Returns -1 before Awake has built the state machine.
	/// </summary>
	public int CurrentStateId 
	{
		get 
		{
			if (this.weaponStateMachine != null)
			{
				return this.weaponStateMachine.CurrentStateId;
			}
			return -1;	
		}
	}

	public int MagazineCapacity
	{
		get 
		{ 
			return this.weaponData.magazineCapacity;
		}
	}

	public int MagazineBulletNum 
	{
		get 
		{
			return currentMagazineBulletNum;
		}
	}

	public WeaponData WeaponData
	{
		get { return weaponData; }
	}

    public WeaponData VisionWeaponData
    {
        get { return visionWeaponData; }
        set { visionWeaponData = value; }
    }

    public WeaponData TruckWeaponData
    {
        get { return truckWeaponData; }
        set { truckWeaponData = value; }
    }

    public WeaponAudioData AudioData
	{
		get { return weaponAudioData; }
		set { weaponAudioData = value; }
	}

	public WeaponAudioData WeaponAudioData
	{
		get { return AudioData; }
	}

	/// <summary>
	/// Returns the state id, the same value as CurrentStateId.
	/// </summary>
	public int CurWeaponType
	{
		get { return CurrentStateId; }
	}

	/// <summary>
	/// Busy in every state except idle and walk; the -1 returned before Awake also counts as busy.
	/// </summary>
	public bool IsBusy
	{
		get { return CurrentStateId != IDLE_STATE && CurrentStateId != WEAPON_WALK_STATE; }
	}

	public Sight Sight
	{
		get { return sight; }
	}

	public SightReticle SightReticle 
	{
		get { return sightReticle; }	
	}

    /// <summary>
    /// A positive rechamberTime from the table wins; otherwise the PullBolt clip length is used.
    /// For example, -1 gives the clip length and 0.8 gives 0.8. Clip length here ignores playback
    /// speed.
    /// </summary>
    public float RechamberTime
    {
        get
        {
            return GetAnimTime(weaponData.rechamberTime,WeaponAnimType.PullBolt);
        }
    }

    public float LoadStartTime
    {
        get
        {
            return GetAnimTime(weaponData.loadStartTime, WeaponAnimType.BeloadedStart);
        }
    }

    public float LoadLoopTime
    {
        get
        {
            return GetAnimTime(weaponData.loadLoopTime, WeaponAnimType.Beloaded);
        }
    }

    public float LoadEndTime
    {
        get
        {
            return GetAnimTime(weaponData.loadEndTime, WeaponAnimType.BeloadEnd);
        }
    }

	public Player Player 
	{
		get{return player;}
		set{player = value;}
	}
		    
	public EventState CurrentEventState 
	{
		get
		{ 
			return currentEventState;
		}
	}

	/// <summary>
	/// Looks for the Animation on this object first, then on the children; the private field is
	/// unassigned at this point, so the first check always runs.
	/// </summary>
	private void Awake()
	{
		if(animation == null)
		{
			animation = this.GetComponent<Animation>();
            isHasChild = false;
        }
        // The child fallback calls GetChild(0), so this object must have at least one child when
        // it has no Animation of its own.
        if (animation == null)
        {
            animation = this.GetComponentInChildren<Animation>();
            isHasChild = true;

            Transform trans = transform.GetChild(0);
            orginal1 = trans.localPosition;
            orgianl2 = trans.localEulerAngles;
        }

        //武器状态机初始化
        weaponStateMachine = new StateMachine<Weapon>(this, MAX_STATE_COUNT);
		// Each state is registered under its constant id. MAX_STATE_COUNT of 11 sizes the machine
		// so ids 0 to 10 fit.
		weaponStateMachine.AddState (new WeaponNone(this), NONE_STATE);
		weaponStateMachine.AddState (new WeaponIdle(this), IDLE_STATE);
		weaponStateMachine.AddState (new Load(this), LOAD_STATE);
		weaponStateMachine.AddState (new WeaponRechamber(this), RECHAMBER_STATE);
		weaponStateMachine.AddState (new WeaponOneShot(this), ONESHOT_STATE);	
		weaponStateMachine.AddState (new WeaponMoreShot(this), MORESHOT_STATE);
        weaponStateMachine.AddState(new WeaponIn(this), WEAPON_IN_STATE);
        weaponStateMachine.AddState(new WeaponWalk(this), WEAPON_WALK_STATE);
        weaponStateMachine.AddState(new WeaponOut(this), WEAPON_OUT_STATE);
        weaponStateMachine.AddState(new ThrowGrenade(this), THROW_GRENADE_STATE);
        weaponStateMachine.AddState(new NightVisionUse(this), NIGHT_VISION_USE);
        weaponStateMachine.SetState(NONE_STATE);

        // A trigger collider reports overlaps without physically blocking anything.
        if (this.collider != null)
        {
            this.collider.isTrigger = true;
        }

        isVisible = true;

        // Reuses an existing InfraredManager or adds one, then sets it to the Environment shader.
        var  infrared = gameObject.GetComponent<InfraredManager>();
        if (infrared == null)
        {
            infrared = gameObject.AddComponent<InfraredManager>();
        }
        infrared.mCurrentShader = InfraredManager.ShaderType.Environment;
    }

   

	/// <summary>
	/// 添加子弹数
	/// </summary>
	/// <param name="iNum">子弹数量</param>
	public void AddBullet( int iNum )
	{
		// Clamps at capacity. For example, with capacity 5 and count 3, AddBullet(4) gives 7 and
		// then 5. A negative iNum has no lower bound.
		currentMagazineBulletNum += iNum;
		if (currentMagazineBulletNum > weaponData.magazineCapacity) 
		{
			currentMagazineBulletNum = weaponData.magazineCapacity;
		}		
	}

	/// <summary>
	/// 弹药充满用
	/// </summary>
	public void AddBulletFull()
	{
		currentMagazineBulletNum = weaponData.magazineCapacity;
	}

	/// <summary>
	///武器初始化 
	/// </summary>
	/// <param name="weaponData">武器数据</param>
	public void InitWeapon(WeaponData weaponData)
	{
		this.weaponData = weaponData;
		// Reads the current level data from the game manager; SetFlee later checks its game mode.
		this.levelData = SingletonDontDestoryUnity<GameManger>.Instance.LevelManager.CurrentLevelData;
		this.weaponAudioData = DataManager.GetWeaponAudioData(weaponData.WeaponAudioName);

        // The same local is reused for the truck lookup; the vision and truck data both come from
        // the player's current selections.
        string currentvision = PlayerDataManager.GetCurrentUseVision();
        var viiswapon = DataManager.GetWeaponTableData(currentvision);
        visionWeaponData = viiswapon.CurrentData;
        currentvision = PlayerDataManager.GetCurrentUseTruck();
        var truckweapon = DataManager.GetWeaponTableData(currentvision);
        truckWeaponData = truckweapon.CurrentData;
        // The Sight is built from both this weapon's data and the selected vision data, and Update
        // ticks it each frame.
        sight = new Sight(weaponData, visionWeaponData);

        meshRenderers = GetComponentsInChildren<MeshRenderer>();
        // Finds the reticle by object name, so the scene must contain an object called
        // SightReticle. The reticle is set to the weapon's radius range with a deceleration speed
        // of 0.25.
        sightReticle = GameObject.Find("SightReticle").GetComponent<SightReticle>();
		sightReticle.InitReticle(weaponData.minReticleRadius, weaponData.maxReticleRadius);
		sightReticle.SetDeccSpeed(0.25f);
        // A newly initialized weapon always starts with a full magazine.
        AddBulletFull();

        CartridgePlaceTransform = TranformUtil.FindChildTransform(gameObject,"cartridgePlace");

        // The ring is searched only under the grenade body, so it stays unset when the body is
        // absent.
        StungrenadeBodyTransform = TranformUtil.FindChildTransform(gameObject, "stungrenade_body");
        if (StungrenadeBodyTransform != null)
        {
            StungrenadeRingTransform = TranformUtil.FindChildTransform(StungrenadeBodyTransform.gameObject, "stungrenade_ring");
        }

        NightVisionTransform = TranformUtil.FindChildTransform(gameObject, "telescopeParent");
        // The shoot pose comes from the one* fields and the put-in position from the two* fields.
        shootLocalRotation = new Vector3(weaponData.oneEulerX, weaponData.oneEulerY, weaponData.oneEulerZ);
        shootLocalPosition = new Vector3(weaponData.onePosX, weaponData.onePosY, weaponData.onePosZ);
        putinLocalPosition = new Vector3(weaponData.twoPosX ,weaponData.twoPosY, weaponData.twoPosZ);
    }

	//内部专用动画相关
	#region  Anim
	/// <summary>
	/// 得到当前动画播放时间
	/// </summary>
	/// <returns>The current > anim length.</returns>
	public float GetAnimLength()
	{
		// Returns real-time duration as clip length divided by |speed|. For example, a 2 s clip at
		// speed 0.5 gives 4 s; a rewind at -1 gives the same as forward.
		if(animationState == null)
		{
			return 0f;
		}
		return this.animationState.length / Mathf.Abs(this.animationState.speed);
	}

	/// <summary>
	/// Returns the raw clip length, ignoring speed. It returns 0 when there is no Animation or the
	/// clip is missing, and logs the name in the missing case.
	/// </summary>
	public float GetAnimLength(WeaponAnimType animType)
	{
		string name = animationNames[(int)animType];
		if (this.animation == null || string.IsNullOrEmpty (name))
		{
			return 0f;
		}
		
		AnimationState animStat = this.animation[name];
		if (animStat == null) 
		{
			UnityEngine.Debug.Log(name);
			return 0f;
		}

		return animStat.length;
	}


    /// <summary>
    /// A non-positive table time means the data leaves it unset, and the table defaults are -1, so
    /// the clip's own length is used.
    /// </summary>
    public float GetAnimTime(float time, WeaponAnimType animType)
    {
        if (time <= 0)
        {
            return GetAnimLength(animType);
        }
        return time;
    }

    /// <summary>
    /// 待机动画速度
    /// </summary>
    public float GetIdleSpeed()
    {
        // The idle speed is loadSpeed, multiplied by 1.5 while the Drink prop is active; for
        // example, a loadSpeed of 1 gives 1.5. The load and rechamber speeds below double it
        // instead.
        float speed = WeaponData.loadSpeed;
        if (Player.IsUseProp(Player.PropType.Drink))
        {
            speed *= 1.5f;
        }
        return speed;
    }

    /// <summary>
    /// 换弹动画速度
    /// </summary>
    public float GetLoadSpeed()
    {
        float speed = WeaponData.loadSpeed;
        if (Player.IsUseProp(Player.PropType.Drink))
        {
            speed *= 2f;
        }
        return speed;
    }

    /// <summary>
    /// 上膛动画速度
    /// </summary>
    public float GetRechamberSpeed()
    {
        float speed = WeaponData.loadSpeed;
        if (Player.IsUseProp(Player.PropType.Drink))
        {
            speed *= 2f;
        }
        return speed;
    }

	/// <summary>
	/// 结束动画播放
	/// </summary>
	public void StopAnim()
	{
		// Rather than cutting the clip off, this jumps to its end with Once, so it finishes this
		// frame and IsAnimDone reports true.
		if (this.animation != null && this.animation.isPlaying && this.animationState != null) 
		{
			this.animationState.wrapMode = WrapMode.Once;
			this.animationState.time = this.animationState.length;
		}
	}

	/// <summary>
	/// 立即停止
	/// </summary>
	public void RealStopAnim()
	{
		if (this.animation != null)
        {
            // Stops every clip on the component at once without seeking to the end; animationState
            // keeps its reference.
            this.animation.Stop ();
		}
	}

	/// <summary>
	///当前动画播放是否为结束状态
	/// </summary>
	/// <returns><c>true</c> if this instance is anim done; otherwise, <c>false</c>.</returns>
	public bool IsAnimDone()
	{
		// Done when there is no current state, the state is disabled, or it has reached or passed
		// its end. ClampForever clips stay enabled at the end, so this depends on normalizedTime
		// there.
		if(animationState == null  || !animationState.enabled || animationState.normalizedTime >= 1f )
		{
			return true;
		}
		return false;
	}

	/// <summary>
	///播放动画
	/// </summary>
	/// <returns>The animation.</returns>
	/// <param name="animType">Weapon animation type.</param>
	/// <param name="wrapMode">Wrap mode.</param>
	/// <param name="fadelength">Fade length.</param>
	public AnimationState PlayAnim(WeaponAnimType animType, WrapMode wrapMode, float fadelength)
	{
		// Any fade above 0 cross-fades over that many seconds; otherwise the clip switches at
		// once. Wrap mode, speed 1 and time 0 are always reset, which overrides any earlier
		// SetAnimSpeed. A missing clip sets animationState to null.
		string name = animationNames[(int)animType];

		if(this.animation == null ||  string.IsNullOrEmpty(name))
		{
			return null;
		}

		AnimationState animStat =  this.animation[name];

		if(animStat !=null)
		{
            if (fadelength > 0f)
            {
                animation.CrossFade(name, fadelength);
            }
            else
            {
                this.animation.Play(name);
            }
            animStat.wrapMode = wrapMode;
            animStat.speed = 1f;
            animStat.time = 0f;
		}

		this.animationState = animStat;

        mCurrentAnimationName = name;

		return animStat;
	}

    /// <summary>
    /// The default overloads use ClampForever, which holds the last frame so IsAnimDone can observe
    /// the end, and a 0.25 s cross-fade.
    /// </summary>
    public AnimationState PlayAnim(WeaponAnimType animType)
    {
        return PlayAnim(animType, WrapMode.ClampForever,0.25f);
    }

    public AnimationState PlayAnim(WeaponAnimType animType, float fadelength)
    {
        return PlayAnim(animType, WrapMode.ClampForever, fadelength);
    }

    public AnimationState PlayAnim(WeaponAnimType animType, WrapMode wrapMode)
    {
        return PlayAnim(animType, wrapMode, 0.25f);
    }



    /// <summary>
    /// 播放动画
    /// </summary>
    /// <param name="animType">Weapon animation type.</param>
    /// <returns></returns>
    public AnimationState RewindAnim(WeaponAnimType animType)
	{
		// Plays from the end at speed -1 with no fade and leaves the wrap mode as it was;
		// IsReWindAnimDone detects when it reaches the start.
		string name = animationNames[(int)animType];
        if (this.animation == null || string.IsNullOrEmpty(name))
        {
            return null;
        }
        AnimationState animStat = this.animation[name];
        if (animStat != null)
		{
			this.animation.Play(name);
			animStat.speed = -1f;
            animStat.time =  animStat.length;
		}

		this.animationState = animStat;
        mCurrentAnimationName = name;
        return animStat;
	}

	/// <summary>
	/// 当前动画已经回退用时间
	/// </summary>
	/// <returns><c>true</c> if this instance is re wind anim done; otherwise, <c>false</c>.</returns>
	public bool IsReWindAnimDone()
	{
		// The mirror of IsAnimDone for rewinds: done once normalizedTime has fallen to 0 or below.
		if(animationState == null || !animationState.enabled ||animationState.normalizedTime <= 0f)
		{
			return true;
		}
		return false;
	}

    /// <summary>
    /// 当前动画播放是否动画播放中
    /// </summary>
    /// <returns><c>true</c> if this instance is anim done; otherwise, <c>false</c>.</returns>
    public bool isAnimPlaying()
    {
        // True if any clip on the component is playing, not only the current one.
        return this.animation != null && this.animation.isPlaying;
    }

	/// <summary>
	/// 设置动画播放长度
	/// </summary>
	/// <param name="length">Length.</param>
	public void SetAnimLength(float length)
	{
		// Speed is clip length divided by the wanted duration; for example, a 2 s clip with length
		// 0.5 plays at speed 4. Call this after PlayAnim, which resets speed to 1.
		if (this.animationState != null) 
		{
			float time = this.animationState.length;
			this.animationState.speed = time / length;
		}
	}

#endregion

	/// <summary>
	/// 动画运行
	/// </summary>
	private void Update()
	{
		// The state machine runs before the event reset, so an event set since the last Update is
		// visible to it exactly once.
		weaponStateMachine.Update();
		
		if( sight != null)
		{
			sight.Update();
		}

		currentEventState = EventState.None;
	}

    /// <summary>
	/// 当前状态
	/// </summary>
	/// <param name="eventState">状态类型</param>
	public void SetCurrentState(EventState eventState)
    {
		// The first event wins; later calls before the next Update are ignored.
		if (currentEventState == EventState.None) 
		{
			currentEventState = eventState;
		}
	}

	/// <summary>
	/// 使用一个子弹
	/// </summary>
	public void UseBullet()
	{
        // No lower bound here; callers check IsMagazineEmpty first.
        currentMagazineBulletNum--;
	}

	
	/// <summary>
	/// 设置状态
	/// </summary>
	/// <param name="iType">状态类型</param>
	public void SetState(int iType)
	{
		this.weaponStateMachine.SetState(iType);
	}

    /// <summary>
    /// 设置状态
    /// </summary>
    /// <param name="iType">状态类型</param>
    public void SetState(int iType, params object[] param)
    {
        // Extra arguments are passed through to the state machine with the state change.
        this.weaponStateMachine.SetState(iType,param);
    }


    /// <summary>
    ///播放射击
    /// </summary>
    public void Shoot()
    {
        // Fires only in the one-shot or more-shot states with a non-empty magazine; otherwise it
        // returns without using a bullet.
        if ((this.CurrentStateId != Weapon.ONESHOT_STATE) && (this.CurrentStateId != Weapon.MORESHOT_STATE))
        {
            return;
        }

		if (this.IsMagazineEmpty)
		{
			return;
		}

        isNeedStopShot = false;

        UseBullet();
        bool isHasShadowEyeList = false;

        // Animal bounds are enabled only for these raycasts and disabled again after the hit
        // handling.
        Animal.SettingBoundEnable(true);

        // The rays hit only layers 4, 9, 11 and 21.
        int mask = (1 << 4) | (1 << 9) | (1 << 11) | (1 << 21);

        PlayerCamera cameraInstance = SingletonUnity<PlayerCamera>.Instance;

        Vector3 direction = cameraInstance.transform.forward;
        Vector3 pos = cameraInstance.transform.position;

        List<Animal> shootList = new List<Animal>();
        // The spread is in pixels. A zero radius, from IgnoreReticle or a reticle distance of 0,
        // collapses a multi-pellet shot into one ray along the camera's forward direction.
        float reticleRadius = GetReticleRadius();
        int iNumShot = weaponData.numsShot;
        // Picks the pellet whose hit drives the effect point, before iNumShot may be reduced to 1.
        int randomNum = UnityEngine.Random.Range(0,iNumShot);
        if (reticleRadius == 0f)
        {
            iNumShot = 1;
        }
        // Multi-pellet damage is split and then scaled by 1.5; for example, 90 damage over 6
        // pellets gives 22.5 each, or 135 if all hit. A single pellet gets the full damage.
        this.damage = iNumShot <= 1 ? this.weaponData.damage : this.weaponData.damage / iNumShot * 1.5f;//次数为1.5倍叠加
        Vector3 vHitPoint = Vector3.zero;

        for (int j = 0; j < iNumShot; j++)
        {
            direction = cameraInstance.transform.forward;
            RaycastHit hit;
            Animal animal;

            // Picks a random point inside a circle of that pixel radius around screen center and
            // aims through it; the origin stays at the camera position.
            if (reticleRadius > 0)
            {
                Vector2 offset = UnityEngine.Random.insideUnitCircle * reticleRadius;
                Vector2 screenPos = (cameraInstance.ScreenCenter + offset);
                Ray ray = cameraInstance.camera.ScreenPointToRay(screenPos);
                direction = ray.direction;
            }

            // RaycastAll returns hits in no set order, so they are sorted nearest-first before the
            // walk below.
            RaycastHit[] results = Physics.RaycastAll(pos, direction, float.MaxValue, mask);

            // The effect point follows the chosen pellet, so a later pellet does not move it.
            if (iNumShot == 1 || j == randomNum)
            {
                // Default effect point 1000 units along the ray, used when nothing on the mask is
                // hit.
                vHitPoint = pos + direction * 1000f;
            }
            if (results != null && results.Length > 0)
            {
                SortRaycastHit(results);

                // Walks hits nearest first. The first non-Animal stops the pellet, with an
                // environment hit reported only for the tracked pellet. An Animal that fails
                // DoMoreDetect is passed through, and the first confirmed Animal takes the hit and
                // stops the pellet.
                for (int i = 0; i < results.Length; i++)
                {
                    hit = results[i];
                    animal = hit.collider.gameObject.GetComponent<Animal>();
                    if (animal == null)
                    {
                        if (iNumShot == 1)   //子弹数为1没撞上，特殊处理
                        {
                            vHitPoint = hit.point;
                            Messager.onEnvironmentHit(hit);
                            break;
                        }
                        else if (j == randomNum)   //子弹数大于1没撞上，在该区域随机选一颗子弹为跟随目标效果
                        {
                            vHitPoint = hit.point;
                            Messager.onEnvironmentHit(hit);
                            break;
                        }
                        break;
                    }

                    List<Animal.HitResult> lstHitPoint = new List<Animal.HitResult>();

                    if (!animal.DoMoreDetect(new Ray(pos, direction), out lstHitPoint))
                    {
                        continue;
                    }

                    // Each confirmed hit carries the per-pellet damage and detailed hit results.
                    // shootList accumulates across pellets and is passed to NotifyHit, which may
                    // set isHasShadowEyeList.
                    Weapon.WeaponShotInfo info = new WeaponShotInfo();
                    info.animal = animal;
                    info.damage = this.damage;
                    info.hitResults = lstHitPoint;
                    shootList.Add(animal);
                    animal.NotifyHit(info, shootList, ref isHasShadowEyeList);
                    break;
                }
            }
        }

        // The weapon effect fires whether or not anything was hit.
        Messager.OnWeaponEffect(this, isHasShadowEyeList,vHitPoint);
        // Only without a shadow-eye list do the shot sound, per-animal ProcessingHit(false) and
        // the flee notice happen; otherwise isNeedStopShot is raised.
        if (!isHasShadowEyeList) //没动物
        {
            SingletonDontDestoryUnity<AudioManager>.Instance.PlaySound(this.weaponAudioData.shotAudio);
            for (int i = 0; i < shootList.Count; i++)
            {
                shootList[i].ProcessingHit(false);
            }
            SetFlee();
        }
        else
        {
            isNeedStopShot = true;
        }

        Animal.SettingBoundEnable(false);

        // Recoil scales with camera CurrentFov / DefaultFov, kept within 0.1 to 1, so it never drops
        // below a tenth of maxRecoil.
        float velocityScale = SingletonUnity<PlayerCamera>.Instance.CurrentFov / SingletonUnity<PlayerCamera>.Instance.DefaultFov;
        velocityScale = Mathf.Clamp(velocityScale, 0.1f,1f);
        SingletonUnity<PlayerCamera>.Instance.ApplyWeaponVelocity(weaponData.maxRecoil * velocityScale);
        // Every shot pushes the reticle spread by the weapon's maximum radius.
        sightReticle.ApplyRecoil(weaponData.maxReticleRadius);
    }

    /// <summary>
    /// Sorts in place by ascending distance with pairwise swaps; for example, distances 5, 2, 9
    /// become 2, 5, 9.
    /// </summary>
    void SortRaycastHit(RaycastHit[] raycastHits)
    {
        int count = raycastHits.Length;
        for (int i = 0; i < count - 1; ++i)
        {
            for (int j = i + 1; j < count; ++j)
            {
                if (raycastHits[i].distance > raycastHits[j].distance)
                {
                    RaycastHit hit = raycastHits[i];
                    raycastHits[i] = raycastHits[j];
                    raycastHits[j] = hit;
                }
            }
        }
    }

    /// <summary>
    /// Passed to Animal.NotifyHit for one confirmed hit: the animal, the damage per pellet and the
    /// detailed hit results.
    /// </summary>
    public class WeaponShotInfo
    {
        public Animal animal;
        public List<Animal.HitResult> hitResults;
        public float damage;
    }

	/// <summary>
    /// 炸弹射击
    /// </summary>
    public void SpecialShoot()
    {
        // Uses the same gates and bullet use as Shoot, but checks no animals: it only finds an
        // impact point for the rocket.
        if ((this.CurrentStateId != Weapon.ONESHOT_STATE) && (this.CurrentStateId != Weapon.MORESHOT_STATE))
        {
            return;
        }

        if (this.IsMagazineEmpty)
        {
            return;
        }

        UseBullet();

        Animal.SettingBoundEnable(true);

        // These rays hit only layers 9, 10 and 11.
        int mask = (1 << 9) | (1 << 10) | (1 << 11);

        PlayerCamera cameraInstance = SingletonUnity<PlayerCamera>.Instance;

        Vector3 direction = cameraInstance.transform.forward;
        Vector3 pos = cameraInstance.transform.position;

        // The split here has no 1.5 multiplier, unlike Shoot.
        this.damage = this.weaponData.numsShot <= 1 ? this.weaponData.damage : this.weaponData.damage / this.weaponData.numsShot;

        Vector3 vHitPoint = Vector3.zero;

        // Each pellet overwrites vHitPoint, so the last pellet's point is the one passed to
        // OnStartRocket. The default is 100 units along the ray, or the nearest hit if there is
        // one.
        for (int i = 0; i < this.weaponData.numsShot; i++)
        {
            direction = cameraInstance.transform.forward;
            float reticleRadius = GetReticleRadius();
            if (reticleRadius > 0f)
            {
                Vector2 offset = UnityEngine.Random.insideUnitCircle * reticleRadius;
                Vector2 screenPos = (cameraInstance.ScreenCenter + offset);
                Ray ray = cameraInstance.camera.ScreenPointToRay(screenPos);
                direction = ray.direction;
            }

            RaycastHit[] results = Physics.RaycastAll(pos, direction, float.MaxValue, mask);
            vHitPoint = pos + direction * 100f;
            if (results != null && results.Length > 0)
            {
                SortRaycastHit(results);
                vHitPoint = results[0].point;
            }
        }

        Messager.OnStartRocket(this, vHitPoint);

        Animal.SettingBoundEnable(false);

        float velocityScale = SingletonUnity<PlayerCamera>.Instance.CurrentFov / SingletonUnity<PlayerCamera>.Instance.DefaultFov;
        velocityScale = Mathf.Clamp(velocityScale, 0.1f,1f);
        SingletonUnity<PlayerCamera>.Instance.ApplyWeaponVelocity(weaponData.maxRecoil * velocityScale);
        sightReticle.ApplyRecoil(weaponData.maxReticleRadius);

        // Unlike Shoot, the shot sound always plays here.
        SingletonDontDestoryUnity<AudioManager>.Instance.PlaySound(this.weaponAudioData.shotAudio);
    }

	/// <summary>
	/// 设置武器是否可见
	/// </summary>
	public void SetWeaponVisual(bool iType)
	{
		// Does nothing when the value is unchanged. Before InitWeapon meshRenderers is null, so
		// only the flag changes.
		if ( isVisible != iType )
		{
			isVisible = iType;
			if(meshRenderers != null)
			{
				for( int iIndex = 0; iIndex < meshRenderers.Length; iIndex++)
				{
                    meshRenderers[iIndex].enabled = iType;
                }
            }
		}
	}

	/// <summary>
	/// 获取当前准心范围 
	/// </summary>
	/// <returns>The current reticle radius.</returns>
	private float GetReticleRadius()
	{
        // IgnoreReticle forces zero spread, which also makes Shoot fire a single ray.
        if (IgnoreReticle)
		{
			return 0f;
		}

        // Reticle Distance is taken as a fraction of half the screen height in pixels. Example:
        // 0.1 on a 1080-pixel screen gives 54 pixels of spread.
        return sightReticle.Distance * Screen.height / 2;
	}

	//动物枪响逃跑
	private void SetFlee()
	{
        // Notifies every listed animal with code 0 unless the helper SHOT_STATE is on or the level
        // is in one of the two Motion modes; it is called only from Shoot when there is no
        // shadow-eye list.
        List<Animal> lstAnimal = ListedUnity<Animal>.List;
        if (!SingletonUnity<GameHelperManager>.Instance.GetHelperState(GameHelperManager.HelpState.SHOT_STATE)
            && this.levelData.gameMode != LevelData.GameMode.Motion_Hunt_Mode
			&& this.levelData.gameMode != LevelData.GameMode.Motion_Wave_Mode)
		{
			for(int animalIndex = 0; animalIndex < lstAnimal.Count; animalIndex++)
			{
                lstAnimal[animalIndex].Notify(0,null); 
			}
		}
	}

    public void InitSightUse()
    {
        // Skipped at the high performance level. Otherwise it loads the asset named after the
        // current vision weapon if it is loadable but not loaded, instantiates it, then unloads
        // the asset.
        if (Singleton<PerformanceManager>.Instance.GetCurrentPerFormanceLevel() == PerformanceManager.PerformanceLevel.Hight)
        {
            return;
        }  

        string cSightUseName = DataManager.GetWeaponTableData(PlayerDataManager.GetCurrentUseVision()).BaseData.weaponName;
        AssetBase assetBase = SingletonDontDestoryUnity<AssetManager>.Instance.GetAsset(cSightUseName);

        if (assetBase.CanLoad && !assetBase.IsLoaded)
        {
            assetBase.Load();
        }

        SightVisionObject = Instantiate(assetBase.LoadAsset(cSightUseName) as GameObject) as GameObject;

        assetBase.UnLoad(false);
    }

    /// <summary>
    /// Set only by InitSightUse, so it stays null at the high performance level.
    /// </summary>
    public GameObject SightVisionObject;

	private StateMachine<Weapon> weaponStateMachine;
	/// <summary>
	/// Hides the inherited Component.animation property; Awake assigns it.
	/// </summary>
	private new Animation animation;
	private SightReticle sightReticle;

	private float damage;

	/// <summary>
	/// Stays 0 until InitWeapon fills the magazine.
	/// </summary>
	private int currentMagazineBulletNum;
    private LevelData levelData;

    private bool ignoreReticle = false;

    private MeshRenderer[] meshRenderers = null;
    private Sight sight;

    private WeaponData weaponData;
    private WeaponAudioData weaponAudioData;

    private Vector3 shootLocalRotation = Vector3.zero;
    private Vector3 shootLocalPosition = Vector3.zero;
    private Vector3 putinLocalPosition = Vector3.zero;

    private EventState currentEventState = EventState.None;

	private Player player;

    private WeaponData visionWeaponData;

    private WeaponData truckWeaponData;
	
	/// <summary>
	/// State ids used to register and switch states; MAX_STATE_COUNT is one past the highest id.
	/// </summary>
	public const int NONE_STATE = 0;
	public const int IDLE_STATE = 1;
	public const int LOAD_STATE = 2;
	public const int RECHAMBER_STATE = 3;
	public const int ONESHOT_STATE = 4;
	public const int MORESHOT_STATE = 5;
    public const int WEAPON_IN_STATE = 6;
    public const int WEAPON_WALK_STATE = 7;
    public const int WEAPON_OUT_STATE = 8;
    public const int THROW_GRENADE_STATE = 9;
    public const int NIGHT_VISION_USE = 10;
    public const int MAX_STATE_COUNT = 11;
}
