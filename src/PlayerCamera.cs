/*
 * Drives the player's camera through several modes chosen by currentCameraState and run from
 * Update. In Play it follows a CameraPath, adding touch look, idle shake, jolt and a recoil
 * spring, and it carries a car transform along. Showcase orbits a freshly spawned target animal,
 * and AttackRun turns toward a point. LastShow is a slow-motion kill shot started by
 * StartLastShow: InitBullet spawns pooled bullet and muzzle objects, NextFrame arms them one frame
 * later, and MyUpdate then steps through flight, impact and an orbit before EndLastShow returns to
 * Play. Time.timeScale is changed directly or ramped in real time by UpdateMySpeed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerCamera : SingletonUnity<PlayerCamera>
{
	[SerializeField]
	private CameraPath cameraPath_0;
	/// <summary>
	/// Both curves are replaced in Awake by the ones held on GameManger. BulletMotionCurve maps
	/// flight progress to bullet position and to the camera's orbit angle.
	/// </summary>
	public AnimationCurve BulletMotionCurve;
	public AnimationCurve CameraMotionCurve;
	public Transform carTransform;
	private float rotateSensitivity;
	private Camera mainCamera;
	private Camera bulletCamera;
	private float bulletElapsed;
	private float shakeAngleY;
	private float bulletFlightTime;
	private float afterShowTimer;
	private float moveVelocity;
	private float lookDuration;
	private float afterShowDuration;
	private float speedFrom;
	private float speedTo;
	private float speedDuration;
	/// <summary>
	/// Unscaled frame length, computed in MyUpdate as deltaTime / timeScale, so last-show motion
	/// keeps its real-time pace while the game is slowed.
	/// </summary>
	private float realDeltaTime;
	private float lookTimer;
	private float minViewY;
	private float bulletProgress;
	private float pathPosition;
	private float showCaseBaseAngle;
	private float lastShowTime;
	private float lastShowFov;
	private float currentShowFov;
	private float defaultFov;
	private float currentFov;
	private float minFov;
	private float maxFov;
	private float minViewX;
	private float showCaseTimer;
	private float joltFactor;
	private float joltTimer;
	private float bulletCameraStartDistance;
	private float bulletCameraDistance;
	private float bulletFlightTimer;
	private float speedDelay;
	private float bulletSpinTimer;
	private WeaponData currentWeaponData;
	private float lastRealTime;
	private float maxViewX;
	private Vector3 showCaseTarget;
	private MotionBlur motionBlur;
	private float maxViewY;
	private GameObject bulletObject;
	private GameObject muzzleObject;
	private GameObject showCaseObject;
	private int lastShowStep;
	private Vector3 bulletTarget;
	private int bulletStep;
	private List<Animal> hitAnimals;
	private Animal targetAnimal;
	private Vector3 bulletStart;
	private Transform bulletTransform;
	private Quaternion lookStartRotation;
	/// <summary>
	/// Kept from StartLastShow; its hitResults give the point the bullet flies to.
	/// </summary>
	private Animal.ShotInfo shotInfo;
	private ParticleSystem[] muzzleParticles;
	private Quaternion bulletLookRotation;
	private int lastShowCounter;
	private float smoothBulletProgress;
	private float bulletSizeRatio;
	private float bulletLaunchSpeed;
	private Vector3 afterShowPosition;
	private Vector3 bulletCameraStart;
	private Vector3 lastPosition;
	private Vector3 lookTargetPoint;
	private Weapon currentWeapon;
	private Vector3 lastShowStartPosition;
	private Vector3 showCaseOffset;
	private Vector3 dampingForce;
	private Vector3 bulletCameraOffset;
	private Vector3 bulletDirection;
	private Vector3 velocity;
	private Vector3 bulletCameraEnd;
	/// <summary>
	/// Switched through SetCameraState, which refuses any change while LastShow is active;
	/// StartLastShow and EndLastShow write it directly.
	/// </summary>
	public PlayerCamera.State currentCameraState = PlayerCamera.State.Play;
	[SerializeField]
	private float float_10 = 2f;
	[SerializeField]
	private float float_11 = 2f;
	[SerializeField]
	private float float_14 = 1f;
	[SerializeField]
	private float float_15 = 1f;
	[SerializeField]
	private float float_16 = 1f;
	[SerializeField]
	private int int_1 = 1;
	private float shakeAngleX = 90f;
	private float rotateInputMax = 30f;
	private float rotateInputMin = 3f;
	private float rotateScaleMin = 0.1f;
	/// <summary>
	/// Filled by CameraPath.Evaluate: [0] and [1] bound view Y (yaw), [2] and [3] bound view X
	/// (pitch); the lower bounds are stored as positive values and negated in
	/// UpdateLookConstraints.
	/// </summary>
	private float[] lookLimits = new float[4];
	/// <summary>
	/// A negative value means no time-scale ramp is running; SetGameSpeed with three arguments
	/// starts one by setting it to 0.
	/// </summary>
	private float speedTimer = -1f;
	private float rotateScaleMax = 1f;
	private float showCaseDuration = 12f;
	private float showCaseDirection = 1f;
	private float zoomFactor = 1f;
	private float springStiffness = 50f;
	private float bulletLaunchTime = 0.06f;
	private float bulletSpinSpeed = 200f;
	private float bulletLaunchDelay = 0.075f;
	private float velocityDamping = 2f;
	private float pathMoveSpeed = 2.5f;
	private int minRecoilAngle = -40;
	private int maxRecoilAngle = 40;
	/// <summary>
	/// -1 while the bullet creeps out before launch, 0 on the launch frame, 1 for the rest of the
	/// flight.
	/// </summary>
	private int bulletState = -1;
	private Vector3 animalCenter = Vector3.zero;
	private Quaternion pathRotation = Quaternion.identity;
	private Quaternion lookTargetRotation = Quaternion.identity;
	private Quaternion lookStartAttackRotation = Quaternion.identity;
	private Vector2 touchDelta = Vector2.zero;
	/// <summary>
	/// Car position relative to the path point; Awake swaps in reserveCarOffset on reserve levels.
	/// </summary>
	private Vector3 carOffset = new Vector3(4.5f, -2.1f, 0.5f);
	private Vector3 joltOffset = Vector3.zero;
	private Vector3 reserveCarOffset = new Vector3(1.25f, -2.1f, 0.75f);
	private Vector3 lookAtPoint = Vector3.zero;
	private Vector3 bloodHitPoint = Vector3.zero;
	private Vector3 currentJolt = Vector3.zero;
	private Vector3 recoilAngles = Vector3.zero;
	private Vector3 pathPoint = Vector3.zero;
	private Vector3 viewAngles = Vector3.zero;
	private Vector3 shakeAngles = Vector3.zero;
	private Vector3 recoilVelocity = Vector3.zero;
	public float moveSpeed = 1.2f;
	public float rotationAngel = 10f;

	/// <summary>
	/// Play_Debug and Attack have no per-frame work in Update; Attack only changes the near clip
	/// plane when it is set.
	/// </summary>
	public enum State
	{
		StartShow,
		Play,
		Play_Debug,
		LastShow,
		AttackRun,
		Attack
	}
	/// <summary>
	/// Pushes the camera down by strength; UpdateJolt then fades it out in fixed steps, at 3 per
	/// second from factor 1, so it is gone after about 0.33 s.
	/// </summary>
	public void ApplyJolt(float strength)
	{
		this.joltOffset = new Vector3(0f, -strength, 0f);
		this.joltFactor = 1f;
		this.joltTimer = 0f;
	}
	/// <summary>
	/// Adds a recoil kick to recoilVelocity, which UpdateUnderDamping integrates into recoilAngles.
	/// Random.Range on ints excludes the maximum, so the angle is an integer in -40..39 degrees,
	/// negated and converted to radians. At 0 degrees the whole kick goes to pitch (-60 *
	/// strength). At 30 degrees it picks up yaw of 0.5 * 60 * strength, and pitch shrinks by cos
	/// 30, to about 0.87 of the full amount.
	/// </summary>
	public void ApplyWeaponVelocity(float strength)
	{
		strength *= 60f;
		float angle = -(float)Random.Range(this.minRecoilAngle, this.maxRecoilAngle) * 0.01745329f;
		Vector2 direction;
		direction.x = -Mathf.Sin(angle);
		direction.y = Mathf.Cos(angle);
		this.recoilVelocity += new Vector3(-strength * Mathf.Abs(direction.y), strength * direction.x, 0f);
	}
	/// <summary>
	/// Starts the path pose from the object's own transform, sets the FOV range to 1..50 with a
	/// default of 50, and creates the bullet camera inside InitFovSetting.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		this.pathPoint = base.transform.position;
		this.pathRotation = base.transform.rotation;
		this.InitFovSetting(50f, 1f, 50f);
		this.InitShadke();
		this.touchDelta = Vector2.zero;
		this.BulletMotionCurve = SingletonDontDestoryUnity<GameManger>.Instance.BulletMotionCurve;
		this.CameraMotionCurve = SingletonDontDestoryUnity<GameManger>.Instance.CameraMotionCurve;
		// Motion blur is added only above the Low performance level. It starts disabled and at
		// zero; StartBlur and EndBlur toggle it around the bullet flight.
		if (Singleton<PerformanceManager>.Instance.GetCurrentPerFormanceLevel() != PerformanceManager.PerformanceLevel.Low)
		{
			this.motionBlur = base.gameObject.AddComponent<MotionBlur>();
			this.motionBlur.blurAmount = 0f;
			this.motionBlur.enabled = false;
		}
		if (this.carTransform != null)
		{
			// On non-reserve levels the car's first child is turned 180 degrees around Y. Reserve
			// levels leave it as is and use the reserve offset instead.
			if (!SingletonDontDestoryUnity<GameManger>.Instance.LevelManager.CurrentLevelData.isReserve)
			{
				Transform child = this.carTransform.GetChild(0);
				Vector3 localEulerAngles = child.localEulerAngles;
				localEulerAngles.y += 180f;
				child.localEulerAngles = localEulerAngles;
			}
			else
			{
				this.carOffset = this.reserveCarOffset;
			}
			// An InfraredManager is reused if the car already has one and added otherwise; either
			// way it is set to the environment shader.
			InfraredManager infraredManager = this.carTransform.GetComponent<InfraredManager>() ;
			if(infraredManager == null)
			{
				infraredManager = this.carTransform.gameObject.AddComponent<InfraredManager>();
			}
            infraredManager.mCurrentShader = InfraredManager.ShaderType.Environment;
		}
	}
	/// <summary>
	/// Divides the default FOV by power, with powers below 1 treated as 1. Default 50 with power 4
	/// gives 12.5, and power 0.5 gives 50. SetFovFromPower then clamps the result through
	/// CurrentFov.
	/// </summary>
	public float CalcFovFromPower(float power)
	{
		return this.defaultFov / Mathf.Max(1f, power);
	}
	/// <summary>
	/// Eases moveVelocity toward the requested direction and moves pathPosition by it. With no
	/// input the velocity fades toward 0 at rate 15. Reversing direction blends at 25, faster than
	/// the 10 used when speeding up in the same direction.
	/// </summary>
	private void CameraMove()
	{
		if (this.int_1 == 0)
		{
			this.moveVelocity = Mathf.Lerp(this.moveVelocity, 0f, Time.deltaTime * 15f);
		}
		else
		{
			float blendSpeed = 0f;
			if ((this.moveVelocity < 0f && this.int_1 > 0) || (this.moveVelocity > 0f && this.int_1 < 0f))
			{
				blendSpeed = 25f;
			}
			else
			{
				blendSpeed = 10f;
			}
			if (this.int_1 > 0f)
			{
				this.moveVelocity = Mathf.Lerp(this.moveVelocity, 1f, Time.deltaTime * blendSpeed);
			}
			else
			{
				this.moveVelocity = Mathf.Lerp(this.moveVelocity, -1f, Time.deltaTime * blendSpeed);
			}
		}
		// The speed is divided by the path's PathLength so movement along the 0..1 parameter runs at
		// a steady rate. Position is clamped to the ends.
		float step = this.pathMoveSpeed / this.cameraPath_0.PathLength;
		this.pathPosition += this.moveVelocity * step * Time.deltaTime;
		this.pathPosition = Mathf.Clamp(this.pathPosition, 0f, 1f);
		this.int_1 = 0;
	}
	private void ClampView()
	{
		float minX = this.minViewX;
		float maxX = this.maxViewX;
		float minY = this.minViewY;
		float maxY = this.maxViewY;
		this.viewAngles.x = Mathf.Clamp(this.viewAngles.x, minX, maxX);
		this.viewAngles.y = Mathf.Clamp(this.viewAngles.y, minY, maxY);
	}
	/// <summary>
	/// Unparents every child of parent, then puts the bullet camera back under it at zero local
	/// position and rotation, so only the bullet camera stays attached.
	/// </summary>
	private void DetachChildren(Transform parent)
	{
		while (parent.childCount != 0)
		{
			parent.GetChild(0).parent = null;
		}
		if (this.bulletCamera != null)
		{
			this.bulletCamera.transform.parent = parent;
			this.bulletCamera.transform.localPosition = Vector3.zero;
			this.bulletCamera.transform.localEulerAngles = Vector3.zero;
		}
	}
	public void EndBlur()
	{
		this.motionBlur.enabled = false;
	}
	public void EndLastShow()
	{
		this.currentCameraState = PlayerCamera.State.Play;
		this.joltOffset = Vector3.zero;
		this.currentJolt = Vector3.zero;
	}
	public void EndShowCase()
	{
		LevelManager levelManager = SingletonDontDestoryUnity<GameManger>.Instance.LevelManager ;
		Singleton<AnimalFactroy>.Instance.DestroyAllAnimal();
		this.SetCameraState(PlayerCamera.State.Play);
		this.SetPathPosition(levelManager.CurrentLevelData.startPostion);
	}
	/// <summary>
	/// Jolt and recoil run at the fixed step because they use Time.fixedDeltaTime.
	/// </summary>
	private void FixedUpdate()
	{
		this.UpdateJolt();
		this.UpdateUnderDamping();
	}
	/// <summary>
	/// Prepares the kill-shot sequence. lastShowStep -1 makes MyUpdate only advance its timers
	/// until NextFrame sets step 0. Time drops to 5% at once, and any pending speed ramp is
	/// cancelled through speedTimer. The bullet is aimed at the blood hit point taken from the
	/// shot's hit results.
	/// </summary>
	public void Init(Animal animal, List<Animal> animals, Animal.ShotInfo info)
	{
		this.lastShowStartPosition = base.transform.position;
		this.lastShowStep = -1;
		this.lastShowTime = 0f;
		this.speedTimer = -1f;
		this.targetAnimal = animal;
		this.hitAnimals = animals;
		this.shotInfo = info;
		this.NotifyAnimalStartLastShow();
		SingletonDontDestoryUnity<GameManger>.Instance.Player.LastShowStart();
		this.SetGameSpeed(0.05f);
		this.bloodHitPoint = Animal.GetShowBloodHitPoint(info.hitResults);
		this.InitBullet(this.bloodHitPoint);
		this.currentShowFov = this.DefaultFov;
		SingletonUnity<GameInUIManager>.Instance.SetState(GameInUIManager.State.GameLastShowState);
		this.StartBlur();
	}
	
	/// <summary>
	/// The weapon is aimed at the hit point first, and the direction is then taken again from
	/// bulletTransform, since rotating the weapon can move that transform.
	/// </summary>
	private void InitBullet(Vector3 hitPoint)
	{
		this.bulletStep = 0;
		this.bulletLaunchSpeed = 0f;
		this.bulletState = -1;
		this.bulletElapsed = 0f;
		this.bulletProgress = 0f;
		this.smoothBulletProgress = 0f;
		this.currentWeapon = SingletonDontDestoryUnity<GameManger>.Instance.Player.CurrentWeapon;
		this.bulletTransform = this.currentWeapon.BulletTransform;
		this.bulletDirection = hitPoint - this.bulletTransform.position;
		this.bulletDirection.Normalize();
		this.currentWeapon.transform.rotation = Quaternion.LookRotation(this.bulletDirection);
		this.bulletDirection = hitPoint - this.bulletTransform.position;
		float magnitude = this.bulletDirection.magnitude;
		// Flight time is one thirtieth of the distance, kept within 0.2..0.5 s: 9 units gives 0.3
		// s, 3 units gives 0.2 s, and 30 units gives 0.5 s.
		this.bulletFlightTime = Mathf.Clamp(magnitude / 30f, 0.2f, 0.5f);
		this.bulletSizeRatio = 0.12f / magnitude;
		this.bulletDirection.Normalize();
		Vector3 muzzlePoint;
		muzzlePoint.x = this.bulletTransform.position.x - this.bulletDirection.x * 0.005f;
		muzzlePoint.y = this.bulletTransform.position.y - this.bulletDirection.y * 0.005f;
		muzzlePoint.z = this.bulletTransform.position.z - this.bulletDirection.z * 0.005f;
		// The camera's flight ends 1.5 animal sizes short of the hit point, along the bullet
		// direction.
		float cameraDistance = this.targetAnimal.Size * 1.5f;
		this.bulletTarget = hitPoint;
		this.bulletCameraStart = muzzlePoint;
		this.bulletCameraEnd = hitPoint - this.bulletDirection * cameraDistance;
		this.bulletSpinSpeed = 300f;
		WeaponData.WeaponType weaponType = this.currentWeapon.WeaponType ;
		// Shotgun uses the ball bullet starting exactly at bulletTransform and sets up its pellets
		// with the flight time. Pistol, and every other type with rifle assets, start 0.03 units
		// behind it and spin at 500.
		if (weaponType != WeaponData.WeaponType.Shotgun)
		{
			if (weaponType != WeaponData.WeaponType.Pistol)
			{
				this.muzzleObject = SingletonUnity<PoolManager>.Instance.ActiveGameObject("WeaponBullets/Gunshoot_Rifle");
				this.bulletObject = SingletonUnity<PoolManager>.Instance.ActiveGameObject("WeaponBullets/Bullet");
				this.bulletStart = this.bulletTransform.position - this.bulletDirection * 0.03f;
				this.bulletSpinSpeed = 500f;
			}
			else
			{
				this.muzzleObject = SingletonUnity<PoolManager>.Instance.ActiveGameObject("WeaponBullets/Gunshoot_Pistol");
				this.bulletObject = SingletonUnity<PoolManager>.Instance.ActiveGameObject("WeaponBullets/Bullet_pistol");
				this.bulletStart = this.bulletTransform.position - this.bulletDirection * 0.03f;
				this.bulletSpinSpeed = 500f;
			}
		}
		else
		{
			this.muzzleObject = SingletonUnity<PoolManager>.Instance.ActiveGameObject("WeaponBullets/Gunshoot_Shotgun");
			this.bulletObject = SingletonUnity<PoolManager>.Instance.ActiveGameObject("WeaponBullets/Bullet_ball");
			this.bulletStart = this.bulletTransform.position;
			this.bulletObject.GetComponent<ShotGunBullets>().InitBullets(this.bulletFlightTime);
			this.bulletSpinSpeed = 300f;
		}
		this.muzzleObject.transform.position = muzzlePoint;
		this.bulletObject.transform.position = this.bulletStart;
		this.muzzleObject.transform.rotation = Quaternion.LookRotation(this.bulletDirection);
		this.bulletObject.transform.rotation = Quaternion.LookRotation(this.bulletDirection);
		// The pooled objects are only placed here; NextFrame recomputes the same values one frame
		// later, activates the objects and lets the flight begin.
		this.UpdateCamera(this.bulletDirection, muzzlePoint);
		base.StartCoroutine(this.NextFrame(hitPoint));
	}
	/// <summary>
	/// Besides setting the FOV range, this caches the main camera, reads the current weapon's data
	/// and instantiates the bullet camera as a child at zero local pose.
	/// </summary>
	public void InitFovSetting(float fov, float minValue, float maxValue)
	{
		this.mainCamera = base.GetComponent<Camera>();
		this.defaultFov = fov;
		this.minFov = minValue;
		this.maxFov = maxValue;
		this.CurrentFov = fov;
		this.SetCameraNearClipPlane(0.3f);
		this.currentWeaponData = DataManager.GetWeaponTableData(PlayerDataManager.GetCurrentUseWeapon()).CurrentData;
		GameObject cameraObject = UnityEngine.Object.Instantiate(Resources.Load("WeaponBullets/Camera")) as GameObject;
		this.bulletCamera = cameraObject.GetComponent<Camera>();
		cameraObject.transform.parent = base.transform;
		cameraObject.transform.localPosition = Vector3.zero;
		cameraObject.transform.localEulerAngles = Vector3.zero;
		// -8193 is ~8192, so this clears bit 13 from the main camera's culling mask and leaves
		// every other layer as it was.
		int mask = this.mainCamera.cullingMask & -8193;
		this.mainCamera.cullingMask = mask;
		this.bulletCamera.fieldOfView = this.mainCamera.fieldOfView;
	}
	/// <summary>
	/// Copies the shake amounts and speeds from the player's saved settings into the serialized
	/// fields that UpdateShake reads.
	/// </summary>
	public void InitShadke()
	{
		this.float_15 = PlayerDataManager.ShakeAmountX;
		this.float_16 = PlayerDataManager.ShakeAmountY;
		this.float_10 = PlayerDataManager.ShakeSpeedX;
		this.float_11 = PlayerDataManager.ShakeSpeedY;
	}
	public bool IsDoingLastShow()
	{
		return this.currentCameraState == PlayerCamera.State.LastShow;
	}
	/// <summary>
	/// Run every frame while in LastShow: MyUpdate advances the shot sequence, then UpdateMySpeed
	/// advances any scheduled time-scale ramp.
	/// </summary>
	public void LastCameraUpdate()
	{
		this.MyUpdate();
		this.UpdateMySpeed();
	}
	/// <summary>
	/// Only records the start rotation and the timing. UpdateLookAtAnimalPart, which takes the
	/// point as its own argument, does the turning.
	/// </summary>
	public void LookAtAnimalPart(Vector3 point, float duration)
	{
		this.lookStartRotation = base.transform.rotation;
		this.lookDuration = duration;
		this.lookTimer = 0f;
		this.lookTargetPoint = point;
	}
	/// <summary>
	/// The target rotation is fixed here from the current position; UpdateLookAttackAnimal blends
	/// toward it each frame while in AttackRun.
	/// </summary>
	public void LookAttackAnimal(Vector3 point, float duration)
	{
		this.lookTargetRotation = Quaternion.LookRotation(point - base.transform.position);
		this.lookStartAttackRotation = base.transform.rotation;
		this.lookDuration = duration;
		this.lookTimer = 0f;
	}
	public void Move(int direction)
	{
		this.int_1 = direction;
		this.CameraMove();
	}
	public void MoveSpeed(float value)
	{
		this.pathPosition = value;
	}
	/// <summary>
	/// Runs the kill shot by lastShowStep. At -1 nothing moves. At 0 the bullet first creeps out,
	/// then launches, then flies, and when bulletProgress reaches 1 it cleans up and sets step 1.
	/// Step 1 places the camera by the animal once and moves to step 2. Step 2 settles into an
	/// orbit position and ends the show after afterShowDuration real seconds.
	/// </summary>
	public void MyUpdate()
	{
		this.realDeltaTime = Time.deltaTime / Time.timeScale;
		this.lastShowTime += this.realDeltaTime;
		// bulletElapsed is in scaled time. At the initial time scale of 0.05 the 0.075 s launch
		// delay lasts about 1.5 real seconds.
		this.bulletElapsed += Time.deltaTime;
		int step = this.lastShowStep;
		if (step != 0)
		{
			if (step != 1)
			{
				if (step == 2)
				{
					this.afterShowTimer += this.realDeltaTime;
					// Step 2 eases the look point toward the animal's body center. It keeps the
					// camera on the same horizontal side, 1.5 sizes out and 1.3 sizes up: an
					// animal of size 2 gives 3 units out and 2.6 up.
					this.lookAtPoint = MathUtil.SmoothStep(this.lookAtPoint, this.targetAnimal.BodyRender.bounds.center, 8f * this.realDeltaTime);
					Vector3 direction;
					direction.x = base.transform.position.x - this.lookAtPoint.x;
					direction.y = base.transform.position.y - this.lookAtPoint.y;
					direction.z = base.transform.position.z - this.lookAtPoint.z;
					direction.y = 0f;
					direction.Normalize();
					float size = this.targetAnimal.Size;
					Vector3 offset;
					offset.x = direction.x * size * 1.5f;
					offset.y = size * 1.3f;
					offset.z = direction.z * size * 1.5f;
					Vector3 destination;
					destination.x = this.lookAtPoint.x + offset.x;
					destination.y = this.lookAtPoint.y + offset.y;
					destination.z = this.lookAtPoint.z + offset.z;
					this.afterShowPosition = MathUtil.SmoothStep(this.afterShowPosition, destination, 4f * this.realDeltaTime);
					// After 2.5 real seconds (set when the bullet lands), normal speed returns and
					// the state goes back to Play, so Update stops calling this method.
					if (this.afterShowTimer > this.afterShowDuration)
					{
						this.SetGameSpeed(1f);
						SingletonUnity<PlayerCamera>.Instance.EndLastShow();
						SingletonUnity<ViewManager>.Instance.DisableShadows();
					}
					base.transform.position = this.afterShowPosition;
					base.transform.rotation = Quaternion.LookRotation(this.lookAtPoint - base.transform.position);
				}
			}
			else
			{
				// Step 1 runs for one frame only. The camera is raised by the animal's height
				// above the bullet's end point, while afterShowPosition starts from the end point
				// itself, so step 2 eases in from there.
				this.lookAtPoint = this.targetAnimal.BodyRender.bounds.center;
				this.animalCenter = this.targetAnimal.BodyRender.bounds.center;
				base.transform.position = this.bulletCameraEnd + Vector3.up * this.targetAnimal.Height * 1f;
				base.transform.rotation = Quaternion.LookRotation(this.lookAtPoint - this.bulletCameraEnd);
				this.afterShowPosition = this.bulletCameraEnd;
				this.currentShowFov = this.lastShowFov;
				this.lastShowStep = 2;
				this.SetDefaultFov();
			}
		}
		else if (this.bulletProgress < 1f)
		{
			if (this.bulletState >= 0)
			{
				this.bulletFlightTimer += Time.deltaTime;
				// The flight runs over bulletFlightTime minus the measured launch time: 0.3 s of
				// flight with a 0.075 s launch leaves 0.225 scaled seconds. The camera's anchor
				// smooths toward the curve value at a rate of at least 5 per real second.
				float progress = Mathf.Clamp01(this.bulletFlightTimer / (this.bulletFlightTime - this.bulletLaunchTime));
				float curveValue = this.BulletMotionCurve.Evaluate(progress);
				this.smoothBulletProgress = Mathf.Lerp(this.smoothBulletProgress, curveValue, Mathf.Max(5f, progress * 15f) * this.realDeltaTime);
				this.bulletProgress = this.BulletMotionCurve.Evaluate(progress);
				Vector3 cameraAnchor = Vector3.Lerp(this.bulletCameraStart, this.bulletCameraEnd, this.smoothBulletProgress);
				// The camera's offset to the bullet at launch is turned around the flight axis by
				// up to 90 degrees as the curve rises. The camera sits that many units back from
				// the anchor along the turned offset, and its distance is pulled back toward the
				// launch distance.
				Quaternion orbitRotation = Quaternion.LookRotation(Quaternion.AngleAxis(-curveValue * 90f, this.bulletDirection) * this.bulletCameraOffset);
				this.bulletCameraDistance = Vector3.Distance(base.transform.position, cameraAnchor);
				this.bulletCameraDistance = Mathf.Lerp(this.bulletCameraDistance, this.bulletCameraStartDistance, progress * 15f * this.realDeltaTime);
				base.transform.position = cameraAnchor - orbitRotation * (this.bulletCameraDistance * Vector3.forward);
				Quaternion targetRotation = Quaternion.LookRotation(this.bulletObject.transform.position - base.transform.position);
				base.transform.rotation = Quaternion.Slerp(base.transform.rotation, targetRotation, this.realDeltaTime * progress * 3f);
				// Only on the first flight frame, a ramp from the current scale to 0.1 is
				// scheduled with no delay, over bulletFlightTime * 20 real seconds minus the time
				// already spent in the show. Flight 0.3 s after 1.5 s of show gives a 4.5 s ramp.
				if (this.bulletState == 0)
				{
					this.bulletState = 1;
					this.SetGameSpeed(0.1f, 0f, this.bulletFlightTime * 20f - this.lastShowTime);
				}
				// Blur rises from 0 to 0.8 over the first 10% of progress and falls back over the
				// last 10%; in between it keeps its last value. Progress 0.05 gives 0.4.
				if (progress <= 0.1f)
				{
					this.motionBlur.blurAmount = progress * 0.8f * 10f;
				}
				else if (progress >= 0.9f)
				{
					this.motionBlur.blurAmount = (1f - progress) * 0.8f * 10f;
				}
				this.bulletObject.transform.position = Vector3.Lerp(this.bulletStart, this.bulletTarget, this.bulletProgress);
				// Spin scales with (progress + 1) squared, so at arrival the bullet turns four
				// times as fast as at launch.
				this.bulletObject.transform.Rotate(Vector3.forward * this.bulletSpinSpeed * this.realDeltaTime * (this.bulletProgress + 1f) * (this.bulletProgress + 1f));
			}
			else if (this.bulletElapsed >= this.bulletLaunchDelay)
			{
				// On the launch frame, the time already spent creeping out becomes
				// bulletLaunchTime. Both the bullet's and the camera's flight start from wherever
				// the bullet has got to.
				this.bulletLaunchTime = this.bulletElapsed;
				this.bulletFlightTimer = 0f;
				this.bulletSpinTimer = 0f;
				this.bulletState = 0;
				this.bulletStart = this.bulletObject.transform.position;
				this.bulletCameraStart = this.bulletObject.transform.position;
				Vector3 offset;
				offset.x = this.bulletObject.transform.position.x - base.transform.position.x;
				offset.y = this.bulletObject.transform.position.y - base.transform.position.y;
				offset.z = this.bulletObject.transform.position.z - base.transform.position.z;
				this.bulletCameraOffset = offset;
				this.bulletCameraDistance = (this.bulletCameraStartDistance = this.bulletCameraOffset.magnitude);
				this.bulletLookRotation = Quaternion.LookRotation(this.bulletObject.transform.position - base.transform.position);
				base.transform.rotation = Quaternion.Slerp(base.transform.rotation, this.bulletLookRotation, this.realDeltaTime * 0.3f);
				SingletonDontDestoryUnity<AudioManager>.Instance.PlaySound(AudioManager.SOUND_BULLET_FLY);
			}
			else
			{
				// Before launch the bullet speeds up by 28 units per second each scaled second.
				// The camera drifts forward and along the shot, so the muzzle stays in view.
				this.bulletLaunchSpeed += Time.deltaTime * 28f;
				this.bulletObject.transform.position += this.bulletDirection * this.bulletLaunchSpeed * Time.deltaTime;
				base.transform.position += base.transform.forward * Time.deltaTime * 1f;
				base.transform.position += this.bulletDirection * Time.deltaTime * 0.5f;
				this.bulletObject.transform.Rotate(Vector3.forward * this.bulletSpinSpeed * this.realDeltaTime);
			}
		}
		else
		{
			// Runs once the curve value reaches 1. It removes the bullet and muzzle objects,
			// applies the hits, has every listed animal flee and hides the weapon. It then sets
			// the time scale to 0.1 and schedules a ramp to 1 that starts after 1 real second and
			// lasts 1 real second.
			this.EndBlur();
			this.NotifyAnimalEndLastShow();
			base.transform.parent = null;
			UnityEngine.Object.Destroy(this.bulletObject);
			UnityEngine.Object.Destroy(this.muzzleObject);
			for (int i = 0; i < this.hitAnimals.Count; i++)
			{
				this.hitAnimals[i].ProcessingHit(true);
			}
			this.SetFlee();
			this.lastShowStep = 1;
			SingletonDontDestoryUnity<GameManger>.Instance.Player.LastShowFinish();
			this.lastShowCounter = 0;
			this.afterShowDuration = 2.5f;
			this.afterShowTimer = 0f;
			this.SetGameSpeed(0.1f);
			this.SetGameSpeed(1f, 1f, 1f);
			this.currentShowFov = this.lastShowFov;
			SingletonDontDestoryUnity<GameManger>.Instance.Player.SetWeaponVisual(false);
		}
	}
	/// <summary>
	/// Runs one frame after InitBullet, once the weapon's new rotation has taken effect. It
	/// recomputes the muzzle point, direction, camera end and bullet start from bulletTransform. It
	/// activates and restarts the effects, places the camera, plays the shot sound, and sets step 0
	/// so MyUpdate begins the flight.
	/// </summary>
	private IEnumerator NextFrame(Vector3 hitPoint)
	{
		yield return null;
		Vector3 muzzlePoint;
		muzzlePoint.x = this.bulletTransform.position.x - this.bulletDirection.x * 0.005f;
		muzzlePoint.y = this.bulletTransform.position.y - this.bulletDirection.y * 0.005f;
		muzzlePoint.z = this.bulletTransform.position.z - this.bulletDirection.z * 0.005f;
		float cameraDistance = this.targetAnimal.Size * 1.5f;
		Vector3 direction;
		direction.x = hitPoint.x - this.bulletTransform.position.x;
		direction.y = hitPoint.y - this.bulletTransform.position.y;
		direction.z = hitPoint.z - this.bulletTransform.position.z;
		this.bulletDirection = direction;
		this.bulletDirection.Normalize();
		this.bulletCameraStart = muzzlePoint;
		Vector3 cameraEnd;
		cameraEnd.x = hitPoint.x - this.bulletDirection.x * cameraDistance;
		cameraEnd.y = hitPoint.y - this.bulletDirection.y * cameraDistance;
		cameraEnd.z = hitPoint.z - this.bulletDirection.z * cameraDistance;
		this.bulletCameraEnd = cameraEnd;
		switch (this.currentWeapon.WeaponType)
		{
		case WeaponData.WeaponType.Shotgun:
			this.bulletStart = this.bulletTransform.position;
			// The shotgun's ball bullet does not spin during flight, which overrides the 300 set
			// in InitBullet.
			this.bulletSpinSpeed = 0f;
			break;
		case WeaponData.WeaponType.Pistol:
			this.bulletStart.x = this.bulletTransform.position.x - this.bulletDirection.x * 0.03f;
			this.bulletStart.y = this.bulletTransform.position.y - this.bulletDirection.y * 0.03f;
			this.bulletStart.z = this.bulletTransform.position.z - this.bulletDirection.z * 0.03f;
			this.bulletSpinSpeed = 500f;
			break;
		default:
			this.bulletStart.x = this.bulletTransform.position.x - this.bulletDirection.x * 0.03f;
			this.bulletStart.y = this.bulletTransform.position.y - this.bulletDirection.y * 0.03f;
			this.bulletStart.z = this.bulletTransform.position.z - this.bulletDirection.z * 0.03f;
			this.bulletSpinSpeed = 500f;
			break;
		}
		this.muzzleObject.SetActiveRecursively(true);
		this.bulletObject.SetActiveRecursively(true);
		this.muzzleObject.transform.position = muzzlePoint;
		this.bulletObject.transform.position = this.bulletStart;
		this.muzzleObject.transform.rotation = Quaternion.LookRotation(this.bulletDirection);
		this.bulletObject.transform.rotation = Quaternion.LookRotation(this.bulletDirection);
		ParticleSystem[] bulletParticles = this.bulletObject.GetComponentsInChildren<ParticleSystem>();
		base.StartCoroutine(this.WaitForPlay(bulletParticles));
		this.muzzleParticles = this.muzzleObject.GetComponentsInChildren<ParticleSystem>();
		base.StartCoroutine(this.WaitForPlay(this.muzzleParticles));
		this.UpdateCamera(this.bulletDirection, muzzlePoint);
		SingletonDontDestoryUnity<AudioManager>.Instance.PlaySound(AudioManager.SOUND_BULLET_SHOT);
		this.lastShowStep = 0;
	}
	public void NotifyAnimalEndLastShow()
	{
		List<Animal> animals = ListedUnity<Animal>.List ;
		for (int i = 0; i < animals.Count; i++)
		{
			animals[i].EndLastShow();
		}
	}
	public void NotifyAnimalStartLastShow()
	{
		List<Animal> animals = ListedUnity<Animal>.List ;
		for (int i = 0; i < animals.Count; i++)
		{
			animals[i].StartLastShow();
		}
	}
	/// <summary>
	/// Clears any leftover jolt whenever the component is re-enabled.
	/// </summary>
	private void OnEnable()
	{
		this.joltOffset = Vector3.zero;
		this.currentJolt = Vector3.zero;
		this.joltFactor = 0f;
	}
	/// <summary>
	/// Input axes are swapped: a vertical drag changes view X (pitch, negated) and a horizontal
	/// drag changes view Y (yaw). Deltas add up until Update clears them after each Play frame.
	/// </summary>
	public void OnTouchInput(Vector2 delta)
	{
		this.touchDelta.x = this.touchDelta.x - delta.y;
		this.touchDelta.y = this.touchDelta.y + delta.x;
	}
	public void SetCameraNearClipPlane(float distance)
	{
		this.mainCamera.nearClipPlane = distance;
	}
	/// <summary>
	/// While the kill shot is running, every request is ignored; only EndLastShow leaves LastShow.
	/// </summary>
	public void SetCameraState(PlayerCamera.State state)
	{
		if (this.currentCameraState != PlayerCamera.State.LastShow)
		{
			this.currentCameraState = state;
			switch (state)
			{
			case PlayerCamera.State.Play:
				this.SetCameraNearClipPlane(0.3f);
				this.touchDelta = Vector2.zero;
				break;
			case PlayerCamera.State.AttackRun:
				break;
			case PlayerCamera.State.Attack:
				this.SetCameraNearClipPlane(0.1f);
				break;
			default:
				break;
			}
		}
	}
	public void SetDefaultFov()
	{
		this.CurrentFov = this.defaultFov;
	}
	/// <summary>
	/// Sends notification 0 with no data to every listed animal.
	/// </summary>
	private void SetFlee()
	{
		List<Animal> animals = ListedUnity<Animal>.List ;
		for (int i = 0; i < animals.Count; i++)
		{
			animals[i].Notify(0, null);
		}
	}
	public void SetFovFromPower(float power)
	{
		this.currentFov = this.CalcFovFromPower(power);
		this.CurrentFov = this.currentFov;
	}
	/// <summary>
	/// Changes the time scale at once, without touching a scheduled ramp; UpdateMySpeed may still
	/// overwrite it while a ramp is active.
	/// </summary>
	private void SetGameSpeed(float value)
	{
		Time.timeScale=value;
	}
	/// <summary>
	/// Schedules a ramp that UpdateMySpeed runs in real time. The start value is the time scale at
	/// the moment of scheduling, not when the delay ends.
	/// </summary>
	private void SetGameSpeed(float targetScale, float delay, float duration)
	{
		this.speedDelay = delay;
		this.lastRealTime = Time.realtimeSinceStartup;
		this.speedTo = targetScale;
		this.speedFrom = Time.timeScale;
		this.speedDuration = duration;
		this.speedTimer = 0f;
	}
	/// <summary>
	/// Evaluates the path at once and resets lastPosition, so the next Update does not report a
	/// velocity spike from the jump.
	/// </summary>
	public void SetPathPosition(float position)
	{
		this.pathPosition = position;
		this.UpdateTransform();
		this.UpdateLookConstraints();
		this.lastPosition = base.transform.position;
	}
	/// <summary>
	/// Switches to another path and prepares its curve before placing the camera on it.
	/// </summary>
	public void SetPathPosition(float position, CameraPath path)
	{
		this.cameraPath_0 = path;
		this.cameraPath_0.InitCurve(true);
		this.pathPosition = position;
		this.UpdateTransform();
		this.UpdateLookConstraints();
		this.lastPosition = base.transform.position;
	}
	/// <summary>
	/// Picks up an existing MotionBlur when the field is empty, then enables it at zero strength;
	/// MyUpdate raises the amount during flight.
	/// </summary>
	public void StartBlur()
	{
		if (this.motionBlur == null)
		{
			this.motionBlur = base.GetComponent<MotionBlur>();
		}
		this.motionBlur.blurAmount = 0f;
		this.motionBlur.enabled = true;
	}
	/// <summary>
	/// The state is set before Init runs, so SetCameraState calls made during Init are ignored.
	/// </summary>
	public void StartLastShow(Animal animal, List<Animal> animals, Animal.ShotInfo info)
	{
		this.currentCameraState = PlayerCamera.State.LastShow;
		this.Init(animal, animals, info);
		SingletonUnity<ViewManager>.Instance.SetDefaultMode();
	}
	/// <summary>
	/// Does nothing without a ShowCase in the scene. Otherwise it spawns the level's target animal
	/// at the showcase spawn point and sets up an orbit around a point 0.62 of its height above the
	/// animal. The view point is placed 2 sizes away from the animal, on the same horizontal side
	/// as the showcase view point.
	/// </summary>
	public void StartShowCase()
	{
		if (SingletonUnity<ShowCase>.Exists)
		{
			this.SetCameraState(PlayerCamera.State.StartShow);
			Transform spawnPoint = SingletonUnity<ShowCase>.Instance.transform_0 ;
			Vector3 viewPoint = SingletonUnity<ShowCase>.Instance.transform_1.position ;
			AnimalData animData = DataManager.GetAnimData(SingletonDontDestoryUnity<GameManger>.Instance.LevelManager.CurrentLevelData.target) ;
			Animal showAnimal = Singleton<AnimalFactroy>.Instance.CreateAnim(animData);
			showAnimal.SetAnimalData(animData);
			showAnimal.isShowCaseAnimal = true;
			showAnimal.Position = spawnPoint.position;
			showAnimal.gameObject.transform.rotation = spawnPoint.rotation;
			showAnimal.InitGround();
			Vector3 direction;
			direction.x = spawnPoint.position.x - viewPoint.x ;
			direction.y = spawnPoint.position.y - viewPoint.y;
			direction.z = spawnPoint.position.z - viewPoint.z;
			direction.y = 0f;
			direction.Normalize();
			Vector3 groundPoint;
			groundPoint.x = spawnPoint.position.x;
			groundPoint.y = showAnimal.Position.y;
			groundPoint.z = spawnPoint.position.z;
			viewPoint = groundPoint - direction * showAnimal.Size * 2f;
			this.ShowCaseObject = showAnimal.gameObject;
			this.showCaseTarget = this.ShowCaseObject.transform.position + showAnimal.Height * Vector3.up * 0.62f;
			Vector3 offset;
			offset.x = viewPoint.x - this.showCaseTarget.x;
			offset.y = viewPoint.y - this.showCaseTarget.y;
			offset.z = viewPoint.z - this.showCaseTarget.z;
			this.showCaseOffset = offset;
			// The offset is reduced to a base yaw plus a forward vector of the same length, raised
			// by 1.8 animal heights, which UpdatePosRot later turns around Y.
			this.showCaseBaseAngle = MathUtil.WrapDegrees(Quaternion.LookRotation(this.showCaseOffset).eulerAngles.y);
			this.showCaseOffset = Vector3.forward * this.showCaseOffset.magnitude + showAnimal.Height * Vector3.up * 1.8f;
			// Starting at half the duration (6 of 12 s) puts the swing at the middle of its range.
			this.showCaseTimer = this.showCaseDuration * 0.5f;
			this.showCaseDirection = 1f;
			this.UpdatePosRot();
		}
	}
	/// <summary>
	/// Velocity is measured each frame from the change in position; SetPathPosition resets
	/// lastPosition so teleports do not count.
	/// </summary>
	private void Update()
	{
		this.Velocity = (base.transform.position - this.lastPosition) / Time.deltaTime;
		this.lastPosition = base.transform.position;
		PlayerCamera.State state = this.currentCameraState ;
		switch (state)
		{
		case PlayerCamera.State.StartShow:
			// The showcase timer bounces between 0 and showCaseDuration, so the camera swings back
			// and forth.
			this.showCaseTimer += Time.deltaTime * this.showCaseDirection;
			if (this.showCaseTimer >= this.showCaseDuration)
			{
				this.showCaseDirection = -1f;
				this.showCaseTimer = this.showCaseDuration;
			}
			else if (this.showCaseTimer <= 0f)
			{
				this.showCaseDirection = 1f;
				this.showCaseTimer = 0f;
			}
			this.UpdatePosRot();
			break;
		case PlayerCamera.State.Play:
			this.UpdateTransform();
			this.UpdateRotation();
			// Touch deltas are consumed once per Play frame, after UpdateRotation has used them.
			this.touchDelta = Vector2.zero;
			this.UpdateLookConstraints();
			this.UpdateShake();
			break;
		case PlayerCamera.State.Play_Debug:
			break;
		case PlayerCamera.State.LastShow:
			this.LastCameraUpdate();
			break;
		case PlayerCamera.State.AttackRun:
			this.UpdateLookAttackAnimal();
			break;
		default:
			break;
		}
	}
	/// <summary>
	/// Unparents the camera's other children. It then places the camera at a fixed local pose
	/// relative to the bullet object and unparents it again, so it keeps that world pose. Both
	/// parameters are unused here.
	/// </summary>
	private void UpdateCamera(Vector3 direction, Vector3 muzzlePoint)
	{
		this.DetachChildren(base.transform);
		base.transform.parent = this.bulletObject.transform;
		base.transform.localPosition = new Vector3(-0.1795723f, 0.1843778f, -0.04476035f);
		base.transform.localEulerAngles = new Vector3(35.99574f, 49.87669f, 0.1482818f);
		base.transform.parent = null;
		this.SetDefaultFov();
	}
	/// <summary>
	/// Both cameras use the same field of view, currentFov divided by zoomFactor: 50 with zoom 2
	/// gives 25.
	/// </summary>
	private void UpdateCameraFov()
	{
		if (this.mainCamera != null)
		{
			this.mainCamera.fieldOfView = this.currentFov / this.zoomFactor;
		}
		if (this.bulletCamera != null)
		{
			this.bulletCamera.fieldOfView = this.currentFov / this.zoomFactor;
		}
	}
	private void UpdateJolt()
	{
		if (this.joltFactor > 0f)
		{
			this.joltFactor -= Time.fixedDeltaTime * 3f;
			if (this.joltFactor < 0f)
			{
				this.joltFactor = 0f;
			}
			this.currentJolt = this.joltOffset * this.joltFactor;
		}
	}
	/// <summary>
	/// The blend runs from the saved start rotation, not the current one. At lookTimer equal to
	/// lookDuration the blend factor reaches 1; larger ratios go to MathUtil.SmoothLerpTo as they
	/// are.
	/// </summary>
	public void UpdateLookAtAnimalPart(Vector3 point)
	{
		this.lookTimer += Time.deltaTime;
		Quaternion targetRotation = Quaternion.LookRotation(point - base.transform.position);
		this.lookTargetRotation = Quaternion.Slerp(this.lookStartRotation, targetRotation, MathUtil.SmoothLerpTo(0f, 1f, this.lookTimer / this.lookDuration));
		base.transform.rotation = this.lookTargetRotation;
	}
	public void UpdateLookAttackAnimal()
	{
		this.lookTimer += Time.deltaTime;
		base.transform.rotation = Quaternion.Slerp(this.lookStartAttackRotation, this.lookTargetRotation, MathUtil.SmoothLerpTo(0f, 1f, this.lookTimer / this.lookDuration));
	}
	
	/// <summary>
	/// Maps the limits from the latest path evaluation into view bounds and clamps the current view
	/// angles at once.
	/// </summary>
	private void UpdateLookConstraints()
	{
		this.minViewX = -this.lookLimits[2];
		this.minViewY = -this.lookLimits[0];
		this.maxViewX = this.lookLimits[3];
		this.maxViewY = this.lookLimits[1];
		this.ClampView();
	}
	/// <summary>
	/// Works in real time, so ramps keep their pace whatever the time scale. A frame spent on the
	/// delay is not carried over into the ramp. Example: a ramp from 0.05 to 0.1 over 4 s gives
	/// 0.075 after 2 s. At the end it sets the exact target and turns itself off.
	/// </summary>
	private void UpdateMySpeed()
	{
		float elapsed = Time.realtimeSinceStartup - this.lastRealTime;
		this.lastRealTime = Time.realtimeSinceStartup;
		if (this.speedDelay > 0f)
		{
			this.speedDelay -= elapsed;
			return;
		}
		if (this.speedTimer >= 0f)
		{
			this.speedTimer += elapsed;
			if (this.speedTimer >= this.speedDuration)
			{
				this.speedTimer = this.speedDuration;
				Time.timeScale=this.speedTo;
				this.speedTimer = -1f;
				return;
			}
			Time.timeScale=(Mathf.Lerp(this.speedFrom, this.speedTo, this.speedTimer / this.speedDuration));
		}
	}
	/// <summary>
	/// Turns the stored offset around Y by the base yaw plus an angle between -rotationAngel and
	/// +rotationAngel that follows the timer, and looks back at the target.
	/// </summary>
	private void UpdatePosRot()
	{
		Vector3 target = this.showCaseTarget;
		float angle = this.showCaseBaseAngle + MathUtil.SmoothLerp(-this.rotationAngel, this.rotationAngel, this.showCaseTimer / this.showCaseDuration);
		Vector3 offset = Quaternion.Euler(0f, angle, 0f) * this.showCaseOffset;
		Vector3 position;
		position.x = target.x + offset.x;
		position.y = target.y + offset.y;
		position.z = target.z + offset.z;
		Quaternion rotation = Quaternion.LookRotation(target - position);
		base.transform.position = position;
		base.transform.rotation = rotation;
	}
	/// <summary>
	/// Touch strength between 3 and 30 is mapped into a sensitivity of 0.1..1, which the smoothing
	/// follows slowly. Turning also slows with zoom: FOV 25 against a default of 50 halves it, down
	/// to 0.1 at most.
	/// </summary>
	private void UpdateRotation()
	{
		float sensitivity = MathUtil.ClampScale(this.touchDelta.magnitude, this.rotateInputMin, this.rotateInputMax, this.rotateScaleMin, this.rotateScaleMax);
		float fovScale = Mathf.Clamp(this.CurrentFov / this.DefaultFov, 0.1f, 1f);
		this.rotateSensitivity = Mathf.SmoothStep(this.rotateSensitivity, sensitivity, Time.deltaTime * 1.5f);
		this.touchDelta.x *= MyGlobalDefine.GetScreenScaleRec().x;
		this.touchDelta.y *= MyGlobalDefine.GetScreenScaleRec().y;
		Vector3 angles;
		angles.x = this.viewAngles.x + this.touchDelta.x * 0.8f * this.rotateSensitivity * fovScale;
		angles.y = this.viewAngles.y + this.touchDelta.y * 0.8f * this.rotateSensitivity * fovScale;
		angles.z = this.viewAngles.z + 0f;
		this.viewAngles = angles;
		this.ClampView();
	}
	/// <summary>
	/// Two phases advance in degrees per second and wrap at 360. Zooming slows them down to half
	/// speed. Cosine and sine of the phases give view-angle offsets of up to the master amount
	/// times each axis amount.
	/// </summary>
	private void UpdateShake()
	{
		if (this.float_14 == 0f)
		{
			return;
		}
		float speedScale = Mathf.Clamp(this.CurrentFov / this.DefaultFov, 0.5f, 1f);
		this.shakeAngleX += this.float_10 * Time.deltaTime * speedScale;
		if (this.shakeAngleX >= 360f)
		{
			this.shakeAngleX -= 360f;
		}
		this.shakeAngleY += this.float_11 * Time.deltaTime * speedScale;
		if (this.shakeAngleY >= 360f)
		{
			this.shakeAngleY -= 360f;
		}
		float amountX = this.float_14 * this.float_15;
		float amountY = this.float_14 * this.float_16;
		Vector3 angles;
		angles.x = Mathf.Cos(this.shakeAngleX * 0.01745329f) * amountX;
		angles.y = Mathf.Sin(this.shakeAngleY * 0.01745329f) * amountY;
		angles.z = 0f;
		this.shakeAngles = angles;
	}
	/// <summary>
	/// Does nothing without a path. The car gets 95% of the jolt plus its offset and no rotation,
	/// while the camera takes the full jolt, so the two separate slightly during a jolt. Rotation
	/// adds the path angles, look, shake and recoil.
	/// </summary>
	private void UpdateTransform()
	{
		if (this.cameraPath_0 != null)
		{
			this.cameraPath_0.Evaluate(this.pathPosition, ref this.pathPoint, ref this.pathRotation, ref this.lookLimits);
			Vector3 position = Vector3.zero;
			Quaternion rotation = Quaternion.identity;
			Vector3 euler = this.pathRotation.eulerAngles + (this.viewAngles + this.shakeAngles);
			euler += this.recoilAngles;
			position = this.pathPoint + this.currentJolt * 0.95f;
			if (this.carTransform != null)
			{
				this.carTransform.eulerAngles=Vector3.zero;
				this.carTransform.position =position + this.carOffset;
			}
			position = this.pathPoint + this.currentJolt;
			rotation = Quaternion.Euler(euler);
			base.transform.position = position;
			base.transform.rotation = rotation;
		}
	}
	/// <summary>
	/// Each fixed step scales the recoil velocity by (1 - 2 * dt) and zeroes it once its squared
	/// size drops below 0.3. The spring pulls the angles back at 50 times their size, but only
	/// while that force's squared size exceeds 0.3, that is once the angles are above about 0.011
	/// degrees. Smaller angles stay where they are.
	/// </summary>
	private void UpdateUnderDamping()
	{
		this.recoilVelocity -= this.velocityDamping * Time.fixedDeltaTime * this.recoilVelocity;
		if (this.recoilVelocity.sqrMagnitude < 0.3f)
		{
			this.recoilVelocity = Vector3.zero;
		}
		this.dampingForce = -this.springStiffness * this.recoilAngles;
		if (this.dampingForce.sqrMagnitude > 0.3f)
		{
			this.recoilAngles += this.dampingForce * Time.fixedDeltaTime;
		}
		this.recoilAngles += this.recoilVelocity * Time.fixedDeltaTime;
	}
	/// <summary>
	/// Stops, clears and restarts every system at once; the coroutine only waits one frame after
	/// that.
	/// </summary>
	private IEnumerator WaitForPlay(ParticleSystem[] systems)
	{
		for (int i = 0; i < systems.Length; i++)
		{
			ParticleSystem system = systems[i];
			system.Stop();
			system.Clear();
			system.Play();
		}
		yield return null;
	}
	public bool IsPlaying
	{
		get
		{
			return this.currentCameraState == PlayerCamera.State.Play;
		}
	}
	public bool CanMoveLeft
	{
		get
		{
			// Both move checks are false without a path; they check the 0..1 ends that CameraMove
			// clamps to.
			return !(this.cameraPath_0 == null) && this.pathPosition > 0f;
		}
	}
	public bool CanMoveRight
	{
		get
		{
			return !(this.cameraPath_0 == null) && this.pathPosition < 1f;
		}
	}
	public float VelocityX
	{
		set
		{
			this.moveVelocity = value;
		}
	}
	public Camera MainCamera
	{
		get
		{
			return this.mainCamera;
		}
	}
	public GameObject ShowCaseObject
	{
		get
		{
			return this.showCaseObject;
		}
		set
		{
			this.showCaseObject = value;
		}
	}
	public float DefaultFov
	{
		get
		{
			return this.defaultFov;
		}
	}
	public float MinFov
	{
		get
		{
			return this.minFov;
		}
	}
	public float MaxFov
	{
		get
		{
			return this.maxFov;
		}
	}
	public float CurrentFov
	{
		get
		{
			return this.currentFov;
		}
		set
		{
			// Every write is clamped to the range set by InitFovSetting and pushed to both
			// cameras.
			this.currentFov = Mathf.Clamp(value, this.minFov, this.maxFov);
			this.UpdateCameraFov();
		}
	}
	public float ZoomFactor
	{
		get
		{
			return this.zoomFactor;
		}
		set
		{
			this.zoomFactor = value;
			this.UpdateCameraFov();
		}
	}
	public float ShakeAmount
	{
		get
		{
			return this.float_14;
		}
		set
		{
			this.float_14 = Mathf.Clamp01(value);
		}
	}
	public Vector2 ScreenCenter
	{
		get
		{
			Vector2 result;
			// Uses integer division before converting: a width of 1081 gives 540.
			result.x = (float)(Screen.width / 2);
			result.y = (float)(Screen.height / 2);
			return result;
		}
	}
	public Vector3 Velocity
	{
		get
		{
			return this.velocity;
		}
		set
		{
			this.velocity = value;
		}
	}
	public Vector3 ViewPosition
	{
		get
		{
			// While the kill shot runs, this reports where the camera was when the shot started
			// instead of where it has moved.
			if (this.currentCameraState == PlayerCamera.State.LastShow)
			{
				return this.lastShowStartPosition;
			}
			return base.transform.position;
		}
	}
}
