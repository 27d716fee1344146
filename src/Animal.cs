using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A hunted animal: its data, animation, movement along nodes, the states it runs (Idle, Walk,
/// Vigilance, Flee, Hit, Stun, attack, Die) and the hits it takes.
/// </summary>
public class Animal : ListedUnity<Animal>
{
    /// <summary>
    /// State ids; the states pass them to SetState and get the previous one in Enter.
    /// </summary>
    public enum AnimalState
    {
        Idle = 0,
        Walk = 1,
        Alert = 2,
        Flee = 3,
        Hit = 4,
        Attack = 5,
        AttackRun = 6,
        Die = 7,
        BirdDie = 8,
        Stun = 10,
    }

    /// <summary>
    /// Messages given to Notify and handed to the current state.
    /// </summary>
    public enum MessageID
    {
        /// <summary>
        /// A shot or a blast is heard: the animal becomes alert, then flees.
        /// </summary>
        EventID_Flee = 0,
        BeAttack = 1,
        /// <summary>
        /// A stun grenade: the animal is stunned, longer with each one.
        /// </summary>
        HitByWeapon = 2,
        Flee = 3,
    }

    /// <summary>
    /// One body part a shot went through; bodyName is the part's name, point where the ray
    /// met it and distance how far along the ray.
    /// </summary>
    public class HitResult
    {
        public string bodyName;
        public Vector3 point;
        public float distance;
    }

    /// <summary>
    /// What a shot did to the animal: the body part that counted and every part it went through.
    /// </summary>
    public class ShotInfo
    {
        public BodyData bodyData;
        public List<HitResult> hitResults;
    }

    private const int STATE_COUNT = 11;

    /// <summary>
    /// The body parts a hit can name and what each does to the damage, from the BodyData table.
    /// </summary>
    private static List<BodyData> mBodyDatas;

    public int RegionIndex;
    public bool IsRunning;
    public bool IsMoveStopped;
    public bool HasWalked;
    public bool IsBraking;
    public float CurrentSpeed;
    public bool IsDie;
    public bool isShowCaseAnimal;
    public bool isStartLastShow;
    public float touchRange = 2f;

    /// <summary>
    /// Full health; a hit takes the weapon's damage times its body part's DamgeMultiple.
    /// </summary>
    public float health = 100f;
    public float walkSpeed = 1f;
    public float runSpeed = 6f;
    /// <summary>
    /// Degrees a second the animal turns toward its heading while moving.
    /// </summary>
    public float turnSpeed = 180f;

    private AnimalData mAnimalData;
    private Renderer mBodyRender;
    private StateMachine<Animal> mStateMachine;
    private FSMState<Animal>[] mStates;
    private Animation mAnimation;
    private AnimationState mAnimState;
    private AnimationType mAnimType;
    private SkinnedCollisionHelper[] mCollisionHelpers;
    private Navigation mNavigation;
    private Adjustor[] mAdjustors;
    private Node mNode;
    private ShotInfo mLastShotInfo;
    private float mHealth;
    private float mMoveSpeed;
    private float mRadius;
    private float mHeight;
    private float mSize;
    private bool mAttackPlayer;
    private bool mIsTarget;
    private bool mIsFly;
    private bool mIsGameEnd;
    private bool mHitPending;

    public AnimalData AnimalData
    {
        get
        {
            return mAnimalData;
        }
    }

    public AnimationState AnimState
    {
        get
        {
            return mAnimState;
        }
    }

    public AnimationType AnimType
    {
        get
        {
            return mAnimType;
        }
    }

    /// <summary>
    /// Whether this animal charges the player when alerted or hit, drawn in InitAttackPlayer.
    /// </summary>
    public bool AttackPlayer
    {
        get
        {
            return mAttackPlayer;
        }
    }

    public Renderer BodyRender
    {
        get
        {
            return mBodyRender;
        }
    }

    /// <summary>
    /// Wounded: half its health or less is left, so it limps instead of running.
    /// </summary>
    public bool IsWounded
    {
        get
        {
            return mHealth <= health * 0.5f;
        }
    }

    /// <summary>
    /// Charging or attacking the player.
    /// </summary>
    public bool IsAttacking
    {
        get
        {
            return CurrentStateId == AnimalState.AttackRun || CurrentStateId == AnimalState.Attack;
        }
    }

    /// <summary>
    /// Already running off.
    /// </summary>
    public bool IsFleeing
    {
        get
        {
            return CurrentStateId == AnimalState.Flee;
        }
    }

    /// <summary>
    /// A living animal of the level's target kind: the ones the goal counts.
    /// </summary>
    public bool IsLiveTarget
    {
        get
        {
            return mIsTarget && !IsDie;
        }
    }

    public float CollideRadius
    {
        get
        {
            return mRadius;
        }
    }

    public FSMState<Animal> CurrentState
    {
        get
        {
            return mStates[mStateMachine.CurrentStateId];
        }
    }

    public Vector3 MiddlePoint
    {
        get
        {
            return Position + Vector3.up * mHeight * 0.5f;
        }
    }

    public Navigation Navigation
    {
        get
        {
            return mNavigation;
        }
    }

    /// <summary>
    /// The node the current route ends at, null when it heads for a position.
    /// </summary>
    public Node TargetNode
    {
        get
        {
            return mNavigation == null ? null : mNavigation.TargetNode;
        }
    }

    /// <summary>
    /// The node the animal is in.
    /// </summary>
    public Node CurrentNode
    {
        get
        {
            return mNode;
        }
    }

    public Vector3 Position
    {
        get
        {
            return transform.position;
        }
        set
        {
            transform.position = value;
        }
    }

    /// <summary>
    /// Health left; zero or less is dead.
    /// </summary>
    public float CurrentHealth
    {
        get
        {
            return mHealth;
        }
    }

    /// <summary>
    /// Body radius: half the narrow side of the hit bounds.
    /// </summary>
    public float Radius
    {
        get
        {
            return mRadius;
        }
    }

    /// <summary>
    /// Height of the hit bounds.
    /// </summary>
    public float Height
    {
        get
        {
            return mHeight;
        }
    }

    /// <summary>
    /// Size: half the long side of the hit bounds.
    /// </summary>
    public float Size
    {
        get
        {
            return mSize;
        }
    }

    /// <summary>
    /// Running speed.
    /// </summary>
    public float RunSpeed
    {
        get
        {
            return runSpeed;
        }
    }

    /// <summary>
    /// Heading on the ground.
    /// </summary>
    public VectorXZ Heading
    {
        get
        {
            return ((VectorXZ)transform.forward).normalized;
        }
    }

    private AnimalState CurrentStateId
    {
        get
        {
            return (AnimalState)mStateMachine.CurrentStateId;
        }
    }

    /// <summary>
    /// An animal may start a charge only while the level is played and no other animal charges.
    /// </summary>
    public static bool isCanStartAttack(Animal animal)
    {
        if (SingletonDontDestoryUnity<GameManger>.Instance.LevelManager.CurrentLeveState != LevelManager.LevelState.Playing)
        {
            return false;
        }
        List<Animal> animals = ListedUnity<Animal>.List;
        for (int i = 0; i < animals.Count; i++)
        {
            if (animals[i] != animal && animals[i].IsAttacking)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// The blood shows where the shot first met the body.
    /// </summary>
    public static Vector3 GetShowBloodHitPoint(List<HitResult> hitResults)
    {
        return hitResults[0].point;
    }

    /// <summary>
    /// The hit bounds of the living animals take rays only while a shot is cast.
    /// </summary>
    public static void SettingBoundEnable(bool enable)
    {
        List<Animal> animals = ListedUnity<Animal>.List;
        for (int i = 0; i < animals.Count; i++)
        {
            animals[i].collider.enabled = enable && !animals[i].IsDie;
        }
    }

    public override void Awake()
    {
        base.Awake();
        if (mBodyDatas == null)
        {
            mBodyDatas = DataReader.LoadImportData<BodyData>("BodyData");
        }
        mAnimation = GetComponentInChildren<Animation>();
        mCollisionHelpers = GetComponentsInChildren<SkinnedCollisionHelper>();
        mBodyRender = GetComponentInChildren<SkinnedMeshRenderer>();
        // The sizes are read while the bounds are on; they then stay off until a shot.
        Vector3 size = collider.bounds.size;
        mHeight = size.y;
        mSize = Mathf.Max(size.x, size.z) * 0.5f;
        mRadius = Mathf.Min(size.x, size.z) * 0.5f;
        collider.enabled = false;
        mHealth = health;
        IsMoveStopped = true;

        mStateMachine = new StateMachine<Animal>(this, STATE_COUNT);
        mStates = new FSMState<Animal>[STATE_COUNT];
        AddState(new Idle(this), AnimalState.Idle);
        AddState(new Walk(this), AnimalState.Walk);
        AddState(new Vigilance(this), AnimalState.Alert);
        AddState(new Flee(this), AnimalState.Flee);
        AddState(new Hit(this), AnimalState.Hit);
        AddState(new Attack(this), AnimalState.Attack);
        AddState(new AttackRun(this), AnimalState.AttackRun);
        AddState(new Die(this), AnimalState.Die);
        AddState(new BirdDie(this), AnimalState.BirdDie);
        AddState(new Stun(this), AnimalState.Stun);
        mStateMachine.SetState((int)AnimalState.Idle);
    }

    public override void OnDestroy()
    {
        SetNode(null);
        base.OnDestroy();
    }

    private void AddState(FSMState<Animal> state, AnimalState stateId)
    {
        mStates[(int)stateId] = state;
        mStateMachine.AddState(state, (int)stateId);
    }

    private void Update()
    {
        if (mIsGameEnd)
        {
            return;
        }
        mStateMachine.Update();
        UpdateMove();
    }

    /// <summary>
    /// Steers toward the route's direction plus the adjustors', turning at turnSpeed, and moves
    /// forward at CurrentSpeed, which eases to the mode's speed, or to zero while IsBraking
    /// stops it.
    /// </summary>
    private void UpdateMove()
    {
        if (mNavigation == null || IsMoveStopped || IsDie)
        {
            return;
        }
        VectorXZ direction = mNavigation.CalculateDirection(this);
        if (mAdjustors != null)
        {
            for (int i = 0; i < mAdjustors.Length; i++)
            {
                if (mAdjustors[i] != null)
                {
                    direction += mAdjustors[i].CalculateDirection(this);
                }
            }
        }
        float targetSpeed = IsBraking ? 0f : mMoveSpeed;
        float step = runSpeed * Time.deltaTime;
        CurrentSpeed = CurrentSpeed < targetSpeed ? Mathf.Min(CurrentSpeed + step, targetSpeed) : Mathf.Max(CurrentSpeed - step, targetSpeed);
        if (direction.sqrMagnitude > 0.0001f)
        {
            Quaternion rotation = Quaternion.LookRotation(direction.toVector3(0f), Vector3.up);
            transform.rotation = Quaternion.RotateTowards(transform.rotation, rotation, turnSpeed * Time.deltaTime);
        }
        Vector3 forward = transform.forward;
        forward.y = 0f;
        Position += forward.normalized * CurrentSpeed * Time.deltaTime;
        UpdateGround();
    }

    /// <summary>
    /// Heads for node along the shortest route of nodes from the one it is in; false when there
    /// is no route. direction keeps the animal that far off the nodes' centres.
    /// </summary>
    public bool AnimGo(int region, int moveMode, Node node)
    {
        return AnimGo(region, moveMode, node, VectorXZ.zero);
    }

    /// <summary>
    /// Heads for the nearest node whose region is nodeIndex.
    /// </summary>
    public bool AnimGo(int region, int moveMode, int nodeIndex)
    {
        if (mNode == null)
        {
            return false;
        }
        return GoPath(NavPath.GetPath(region, mNode, nodeIndex), moveMode, VectorXZ.zero);
    }

    public bool AnimGo(int region, int moveMode, Node node, VectorXZ direction)
    {
        if (mNode == null)
        {
            return false;
        }
        return GoPath(NavPath.GetPath(region, mNode, node), moveMode, direction);
    }

    private bool GoPath(Node[] path, int moveMode, VectorXZ offset)
    {
        if (path == null || path.Length < 2)
        {
            return false;
        }
        SettingMovePar(moveMode, new NodeNavigation(this, path, path[path.Length - 1], offset));
        return true;
    }

    /// <summary>
    /// The finer test behind the hit bounds: the ray against each skinned body, one result a
    /// body it passes through, nearest first, named by the body part the ray met.
    /// </summary>
    public bool DoMoreDetect(Ray ray, out List<HitResult> hitResults)
    {
        hitResults = new List<HitResult>();
        for (int i = 0; i < mCollisionHelpers.Length; i++)
        {
            List<SkinnedCollisionHelper.HitInfo> hits = new List<SkinnedCollisionHelper.HitInfo>();
            if (!mCollisionHelpers[i].RayCast(ray, ref hits))
            {
                continue;
            }
            SkinnedCollisionHelper.HitInfo nearest = hits[0];
            for (int j = 1; j < hits.Count; j++)
            {
                if (hits[j].m_Distance < nearest.m_Distance)
                {
                    nearest = hits[j];
                }
            }
            HitResult result = new HitResult();
            result.bodyName = mCollisionHelpers[i].FindRegionByTextureCoordinate(nearest.texCoord);
            result.point = nearest.m_Point;
            result.distance = nearest.m_Distance;
            hitResults.Add(result);
        }
        hitResults.Sort((a, b) => a.distance.CompareTo(b.distance));
        return hitResults.Count > 0;
    }

    public void EndLastShow()
    {
        isStartLastShow = false;
    }

    /// <summary>
    /// Runs off; mode 1 only takes up the run again, any other mode picks a new way out, kept
    /// direction off the nodes' centres.
    /// </summary>
    public void Flee(int mode, VectorXZ direction)
    {
        mStateMachine.SetState((int)AnimalState.Flee, mode, direction);
    }

    /// <summary>
    /// A bird takes off: it flies its way out at the height it was put, off the ground.
    /// </summary>
    public void Fly()
    {
        mIsFly = true;
        Flee(0, VectorXZ.zero);
    }

    public float GetAnimLength()
    {
        return mAnimState.length;
    }

    public ShotInfo GetLastShotInfo(bool clear)
    {
        ShotInfo info = mLastShotInfo;
        if (clear)
        {
            mLastShotInfo = null;
        }
        return info;
    }

    public bool HasAnim(AnimationType type)
    {
        return mAnimation[type.ToString()] != null;
    }

    /// <summary>
    /// Draws whether this animal will charge: never when the level or the animal has -1, always at
    /// 100, otherwise at attackPlayerValue * attackChance in 10000.
    /// </summary>
    public void InitAttackPlayer()
    {
        LevelData levelData = SingletonDontDestoryUnity<GameManger>.Instance.LevelManager.CurrentLevelData;
        mAttackPlayer = false;
        if (levelData.attackPlayerValue > -1 && mAnimalData.attackChance > -1)
        {
            mAttackPlayer = levelData.attackPlayerValue == 100 || UnityEngine.Random.Range(0, 10000) < levelData.attackPlayerValue * mAnimalData.attackChance;
        }
    }

    public void InitGround()
    {
        UpdateGround();
    }

    public bool IsAnimDone()
    {
        return !mAnimState.enabled || mAnimState.normalizedTime >= 1f;
    }

    /// <summary>
    /// Hands the message to the current state; a level that has ended sends none.
    /// </summary>
    public void Notify(int messageId, params object[] args)
    {
        if (!mIsGameEnd)
        {
            mStates[mStateMachine.CurrentStateId].Notify(messageId, args);
        }
    }

    /// <summary>
    /// A blast: it kills whatever it reaches, counted on the body.
    /// </summary>
    public void NotifyHit()
    {
        HitResult result = new HitResult();
        result.bodyName = "Body";
        result.point = MiddlePoint;
        List<HitResult> results = new List<HitResult>();
        results.Add(result);
        mLastShotInfo = new ShotInfo();
        mLastShotInfo.hitResults = results;
        mLastShotInfo.bodyData = GetBodyData(results);
        mHealth = 0f;
        mHitPending = true;
    }

    /// <summary>
    /// A shot's damage, taken by the body part with the largest multiple among those it passed.
    /// A killing shot that wins the level starts the last camera, which processes the hit after
    /// the bullet's flight; isHasShadowEyeList tells the weapon so.
    /// </summary>
    public void NotifyHit(Weapon.WeaponShotInfo info, List<Animal> shootList, ref bool isHasShadowEyeList)
    {
        mLastShotInfo = new ShotInfo();
        mLastShotInfo.hitResults = info.hitResults;
        mLastShotInfo.bodyData = GetBodyData(info.hitResults);
        mHealth -= info.damage * mLastShotInfo.bodyData.DamgeMultiple;
        mHitPending = true;
        if (mHealth <= 0f && !isHasShadowEyeList)
        {
            LevelManager levelManager = SingletonDontDestoryUnity<GameManger>.Instance.LevelManager;
            if (levelManager.isNeedStartLastCamera(new LevelManager.AllShotInfo(this)))
            {
                isHasShadowEyeList = true;
                SingletonUnity<PlayerCamera>.Instance.StartLastShow(this, shootList, mLastShotInfo);
            }
        }
    }

    private BodyData GetBodyData(List<HitResult> results)
    {
        BodyData best = null;
        for (int i = 0; i < results.Count; i++)
        {
            for (int j = 0; j < mBodyDatas.Count; j++)
            {
                if (mBodyDatas[j].BodyName == results[i].bodyName && (best == null || mBodyDatas[j].DamgeMultiple > best.DamgeMultiple))
                {
                    best = mBodyDatas[j];
                }
            }
        }
        return best;
    }

    public AnimationState PlayAnim(AnimationType type)
    {
        return PlayAnim(type, WrapMode.ClampForever, 0.25f);
    }

    public AnimationState PlayAnim(AnimationType type, WrapMode wrapMode)
    {
        return PlayAnim(type, wrapMode, 0.25f);
    }

    public AnimationState PlayAnim(AnimationType type, WrapMode wrapMode, float fadeLength)
    {
        string name = type.ToString();
        AnimationState state = mAnimation[name];
        if (fadeLength > 0f)
        {
            mAnimation.CrossFade(name, fadeLength);
        }
        else
        {
            mAnimation.Play(name);
        }
        state.wrapMode = wrapMode;
        state.speed = 1f;
        state.time = 0f;
        mAnimState = state;
        mAnimType = type;
        return state;
    }

    public AnimationState PlayAnim(AnimationType type, float fadeLength)
    {
        return PlayAnim(type, WrapMode.ClampForever, fadeLength);
    }

    /// <summary>
    /// What the shot does once it has landed: the level and the effects hear of the hit, then the
    /// animal dies (a bird falls) or reacts to it. processHit marks a hit processed after the last
    /// camera.
    /// </summary>
    public void ProcessingHit(bool processHit)
    {
        // A spread shot lists the animal once a pellet and a blast reaches the dead too: a hit is
        // processed once, on the living.
        if (!mHitPending || IsDie)
        {
            return;
        }
        mHitPending = false;
        Messager.onAnimalHit(this, mLastShotInfo.hitResults, processHit);
        if (mHealth > 0f)
        {
            Notify((int)MessageID.BeAttack);
            return;
        }
        IsDie = true;
        if (mIsFly)
        {
            mStateMachine.SetState((int)AnimalState.BirdDie, transform.forward * CurrentSpeed);
        }
        else
        {
            mStateMachine.SetState((int)AnimalState.Die);
        }
        Messager.onAnimalKilled(this);
    }

    /// <summary>
    /// Killed by the counter while attacking: removed once its death has played.
    /// </summary>
    public void RecyleNearKillAnimal(float delay)
    {
        Invoke("Recyle", delay);
    }

    private void Recyle()
    {
        Singleton<AnimalFactroy>.Instance.DestroyAnimal(this);
    }

    public void SetAdjustor(Adjustor[] adjustors)
    {
        mAdjustors = adjustors;
    }

    public void SetAnimalData(AnimalData animalData)
    {
        mAnimalData = animalData;
        mIsTarget = animalData.AnimalName == SingletonDontDestoryUnity<GameManger>.Instance.LevelManager.CurrentLevelData.target;
    }

    /// <summary>
    /// The level has ended: the animal stops where it is and hears nothing more.
    /// </summary>
    public void SetGameEnd()
    {
        mIsGameEnd = true;
    }

    /// <summary>
    /// Moves the animal into node's list of animals, out of the one it was in.
    /// </summary>
    public void SetNode(Node node)
    {
        if (mNode != null)
        {
            mNode.Animals.Remove(this);
        }
        mNode = node;
        if (mNode != null)
        {
            mNode.Animals.Add(this);
        }
    }

    public void SetPlayAnimSpeed(float speed)
    {
        mAnimState.speed = speed;
    }

    /// <summary>
    /// Speed for the move mode: 0 runs, 1 walks, 2 limps at walking speed.
    /// </summary>
    public void SettingMovePar(int moveMode)
    {
        mMoveSpeed = moveMode == 0 ? runSpeed : walkSpeed;
    }

    public void SettingMovePar(int moveMode, Navigation navigation)
    {
        SettingMovePar(moveMode);
        mNavigation = navigation;
        IsMoveStopped = false;
    }

    public void SpecialProcessingHit(bool processHit)
    {
        ProcessingHit(processHit);
    }

    /// <summary>
    /// Sent to charge the player.
    /// </summary>
    public void StartAttack()
    {
        mAttackPlayer = true;
        mStateMachine.SetState((int)AnimalState.AttackRun);
    }

    public void StartLastShow()
    {
        isStartLastShow = true;
    }

    /// <summary>
    /// Debug: the hit reaction of an unwounded animal.
    /// </summary>
    public void TestNotifyHit()
    {
        Notify((int)MessageID.BeAttack);
    }

    /// <summary>
    /// Debug: the hit reaction of a wounded animal.
    /// </summary>
    public void TestNotifyHitWalk()
    {
        mHealth = health * 0.5f;
        Notify((int)MessageID.BeAttack);
    }

    /// <summary>
    /// Sets the animal on the ground (layer 11) under it; a flying bird keeps its height.
    /// </summary>
    public void UpdateGround()
    {
        if (mIsFly)
        {
            return;
        }
        RaycastHit hit;
        if (Physics.Raycast(Position + Vector3.up * 100f, Vector3.down, out hit, 200f, 1 << 11))
        {
            Vector3 position = Position;
            position.y = hit.point.y;
            Position = position;
        }
    }
}
