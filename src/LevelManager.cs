/*
 * Runs a single hunting level and keeps the per-region mission picks used around it. The
 * constructor subscribes to the Messager hit, kill, exit, level-end and time-end events, and
 * OnDestroy removes the same five handlers. StartLevel resets per-level state, loads the layout
 * and spawns animals. Hits are stored as AllShotInfo records, and each kill or exit checks those
 * records for a win or a loss, while Update counts down the level clock and the delayed end
 * message. After the level, GetReward turns the same records into coins, and the static
 * allRandomMission cache holds three mission picks per region.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// A plain class, not a MonoBehaviour, so Update and OnDestroy run only when its owner calls them.
/// </summary>
public class LevelManager
{
    public enum LevelState
    {
        Won,
        Lost,
        Playing,
        Quit,
    }

    /// <summary>
    /// Shared by every LevelManager instance and keyed by region name. Each list has three slots:
    /// slots 0 and 1 hold random-mode missions and slot 2 holds a special or challenge mission.
    /// </summary>
    public static Dictionary<string, List<LevelData>> allRandomMission = new Dictionary<string, List<LevelData>> ();

    public static int currentSelectIndex = 0;

    public static string[] defaultMissionNames = new string[] { "A_Level_1", "A_Level_4", "Obj_A_Rand_2" };

    private const int randomMissionCount = 20;
    private const int maxCountPerMissionType = 15;

    /// <summary>
    /// Percent chance, checked against a roll of 0 to 99, that the third slot gets a special
    /// mission rather than a challenge mission. A value of 50 gives even odds.
    /// </summary>
    private const int speciaisMissionRate = 50;

    /// <summary>
    /// StartLevel sets this to Playing. Won or Lost decides the base bounty in GetLevelReward, and
    /// isLevelEnd returns the state unchanged while no end condition holds.
    /// </summary>
    public LevelState CurrentLeveState = LevelState.Won;

    /// <summary>
    /// InitAttack sets this when any spawned animal can attack the player. isJudgeAttack reads it
    /// so that a Hunt_Mode level is not lost on time-out.
    /// </summary>
    private bool findAttackPlayer = false;

    public bool FindAttackPlayer
    {
        get { return findAttackPlayer; }
        set { findAttackPlayer = value; }
    }

    private float elapsedTime;

    private float currentLeftTime;

    public float LeftTime
    {
        get { return currentLeftTime; }
        set { currentLeftTime = value; }
    }

    private float currentProgress;

    public float Progress
    {
        get { return currentProgress; }
        set { currentProgress = value; }
    }

    /// <summary>
    /// Seconds until Update sends the level-end message. Zero or below means no end is counting
    /// down, and GetLevelState and SetLevelEnd start a new delay only in that case.
    /// </summary>
    private float clearLevelDelayTime = -1f;

    /// <summary>
    /// Fraction of the bounty added once for each killing shot that passes through that organ. For
    /// example, a heart kill on a bounty of 100 adds 4.
    /// </summary>
    private float heartRatio = 0.04f;

    private float lungRatio = 0.02f;
    private float brainRatio = 0.04f;

    /// <summary>
    /// Reward accumulators rebuilt by GetAllreward and rounded up by GetLungReward, GetHeartReward,
    /// GetBrainReward and GetQualityReward.
    /// </summary>
    private float lungCoffe;

    private float heartCoffe;

    private float brainCoffe;

    private float qualityCoffe;

    /// <summary>
    /// Base bounty for the level, set by GetLevelReward. Every organ and quality bonus is a
    /// multiple of it, so a reduced bounty on a loss scales those bonuses down as well.
    /// </summary>
    private float bountCoffe;

    private LevelData mLevelData;

    public LevelData CurrentLevelData
    {
        get { return mLevelData; }
        set { mLevelData = value; }
    }

    /// <summary>
    /// One entry per hit on a live target, in hit order. StartLevel clears it unless IsUseAgain
    /// reports a replay, and goal counting and rewards read it.
    /// </summary>
    private List<AllShotInfo> allShotInfo = new List<AllShotInfo>();
    private string mCurScenceInfo;

    private int maxKills = 0;

    public int MaxKills
    {
        get { return maxKills; }
        set { maxKills = value; }
    }

    /// <summary>
    /// Shots that hit a target animal, as recorded by onAnimalHit.
    /// </summary>
    public int PlayerShotCount
    {
        get { return allShotInfo.Count; }
    }

    public string CurScenceInfo
    {
        get { return mCurScenceInfo; }
        set { mCurScenceInfo = value; }
    }

    /// <summary>
    /// Record of one hit: the animal's last shot info, its data, and whether the hit left the
    /// animal at zero health or less.
    /// </summary>
    public class AllShotInfo
    {
        public Animal.ShotInfo shotInfo;
        public AnimalData animalData;
        public bool isKill;

        public AllShotInfo()
        {

        }

        public AllShotInfo(Animal animal)
        {
            shotInfo = animal.GetLastShotInfo(false);
            // A health of zero or less when the record is made marks the hit as a kill. Only kill
            // records count toward goals and organ bonuses.
            isKill = animal.CurrentHealth <= 0.0f;
            animalData = animal.AnimalData;
        }

    }

    /// <summary>
    /// Each subscription here has a matching removal in OnDestroy. Without that call, the Messager
    /// events keep this instance attached.
    /// </summary>
    public LevelManager()
    {
        Messager.AnimalHit += onAnimalHit;
        Messager.AnimalKilled += onAnimalKilled;
        Messager.AnimalExited += onAnimalExited;
        Messager.LevelEnded += EndLevel;

        Messager.LevelTimeEnded += OnLevelTimeEnd;
    }

    public bool ContainsGoal(string animName)
    {
        // A Head goal also accepts a Brain hit. Otherwise the part name must compare equal to the
        // level's organ name.
        return (animName.CompareTo(CurrentLevelData.OrgameName) == 0) ||
            (CurrentLevelData.OrgameName == "Head" && animName == "Brain");
    }

    public void EndLevel(LevelState level)
    {
        // StartLevel creates this manager for levels other than Hunt_Mode. It is removed here
        // whenever a level ends, if it exists.
        if (SingletonUnity<SpecialLevelManager>.Exists)
        {
            GameObject.Destroy(SingletonUnity<SpecialLevelManager>.Instance.gameObject);
        }
    }

    public List<LevelData> FilterLevelData(List<LevelData> levelDatas, int playerLevel)
    {
        List<LevelData> filterList = new List<LevelData>();

        for (int i = 0; i < levelDatas.Count; i++)
        {
            // Both bounds are inclusive, so a player at level 5 fits a range of 3 to 5 but not a
            // range of 6 to 9.
            if (playerLevel >= levelDatas[i].randMinLevel && playerLevel <= levelDatas[i].randMaxLevel)
            {
                filterList.Add(levelDatas[i]);
            }
        }

        return filterList;
    }

    public List<LevelData> FilterLevelData(List<LevelData> levelDatas, int playerLevel, LevelData ignoreLevel1, LevelData ignoreLevel2)
    {
        List<LevelData> filterList = new List<LevelData>();

        for (int i = 0; i < levelDatas.Count; i++)
        {
            if (playerLevel >= levelDatas[i].randMinLevel && playerLevel <= levelDatas[i].randMaxLevel)
            {
                // Exclusion matches by LevelName, so another entry with the same name is also
                // skipped. A null ignore level excludes nothing.
                if (ignoreLevel1 != null && levelDatas[i].LevelName == ignoreLevel1.LevelName)
                {
                    continue;
                }

                if (ignoreLevel2 != null && levelDatas[i].LevelName == ignoreLevel2.LevelName)
                {
                    continue;
                }

                filterList.Add(levelDatas[i]);
            }
        }

        return filterList;
    }

    public void GetAllreward()
    {
        // Organ totals restart from zero. GetLevelReward runs first because each bonus below
        // scales with the bountCoffe it sets.
        lungCoffe = 0.0f;
        heartCoffe = 0.0f;
        brainCoffe = 0.0f;
        GetLevelReward();
        for (int i = 0; i < allShotInfo.Count; i++)
        {
            if (allShotInfo[i].isKill)
            {
                Animal.ShotInfo info = allShotInfo[i].shotInfo;
                // The flags reset for each shot. A shot whose hit results name the heart twice
                // adds the heart bonus once, while two separate heart kills on a bounty of 100
                // make heartCoffe 8.
                bool isFirstHeart = true;
                bool isFirstBrain = true;
                bool isFirstLung = true;
                // A null hit list skips the loop entirely, and the break below ends it after the
                // last result.
                for (int j = 0; info.hitResults != null; j++)
                {
                    if (j >= info.hitResults.Count)
                    {
                        break;
                    }
                    if (info.hitResults[j].bodyName.Contains("Heart") && isFirstHeart)
                    {
                        heartCoffe += bountCoffe * heartRatio;
                        isFirstHeart = false;
                    }
                    if (info.hitResults[j].bodyName.Contains("Brain") && isFirstBrain)
                    {
                        brainCoffe += bountCoffe * brainRatio;
                        isFirstBrain = false;
                    }
                    if (info.hitResults[j].bodyName.Contains("Lung") && isFirstLung)
                    {
                        lungCoffe += bountCoffe * lungRatio;
                        isFirstLung = false;
                    }
                }
            }
        }
        // The quality bonus is the bounty times the Quality of the weapon captured in StartLevel.
        qualityCoffe = bountCoffe * currentWeapon.Quality;
    }

    public int GetAnimalFillCount(int level)
    {
        // The performance level picks the row of AnimFillCount and the animal level picks the
        // column, so both must be 0 to 3. For example, performance 2 and animal level 3 give 6
        // animals.
        int perfomanceLevel = (int)Singleton<PerformanceManager>.Instance.GetCurrentPerFormanceLevel();
        return AnimFillCount[perfomanceLevel, level];
    }

    /// <summary>
    /// Column 0 is zero in every row, and lower rows give smaller counts for the same animal level.
    /// </summary>
    private static readonly int[,] AnimFillCount = {
        {0,1,2,3},
        {0,2,3,5},
        {0,3,5,6},
        {0,4,6,8},
    };

    public int GetAnimalFillCout(int infoLevel, int level)
    {
        // Reads the same table, but takes the row as a parameter instead of from the current
        // performance level.
        return AnimFillCount[infoLevel, level];
    }

    public int GetBrainReward()
    {
        return Mathf.CeilToInt(brainCoffe);
    }

    public int GetCurrentLevelModeCount(string regionName, LevelData.MissionMode pMissionMode)
    {

        // A region and mode with no list count as zero missions.
        List<LevelData> list = DataManager.GetLevelDataList(regionName, pMissionMode);
        if (list == null)
        {
            return 0;
        }

        return list.Count;
    }

    public LevelData GetCurrentMissionByMode(LevelData levelData)
    {
        // Also records the region in CurScenceInfo as a side effect.
        string regionName = levelData.RegionName;
        LevelData.MissionMode missionMode = levelData.missionMode;
        CurScenceInfo = regionName;
        List<LevelData> list = DataManager.GetLevelDataList(regionName, missionMode);
        if (list != null && list.Count != 0)
        {
            if (missionMode == LevelData.MissionMode.LevelMode)
            {
                // Progress is stored per region and mode under the key region name plus mode name.
                // In LevelMode, a progress at or past the end means every level is done, so null
                // is returned.
                int regionLevelProgress2 = PlayerDataManager.GetRegionLevelProgress(regionName + missionMode.ToString());
                if (regionLevelProgress2 >= list.Count)
                {
                    return null;
                }
                return list[regionLevelProgress2];
            }
            // Other modes return a cached random pick unless missions are ordered. With ordered
            // missions, progress is clamped so a finished list keeps replaying its last mission.
            if (!PlayerDataManager.OrderedMissions)
            {
                return GetRandomLevelData(levelData);
            }
            int regionLevelProgress = PlayerDataManager.GetRegionLevelProgress(regionName + missionMode.ToString());
            if (regionLevelProgress < list.Count)
            {
                return list[regionLevelProgress];
            }
            return list[list.Count - 1];
        }
        // A missing or empty list logs an error and returns null.
        Debug.LogError("eroo!!!");
        return null;
    }

    public LevelData GetCurrentMissionByMode(string regionName, LevelData.MissionMode pMissionMode)
    {
        CurScenceInfo = regionName;
        List<LevelData> list = DataManager.GetLevelDataList(regionName, pMissionMode);
        if (list != null && list.Count != 0)
        {
            if (pMissionMode == LevelData.MissionMode.LevelMode)
            {
                int regionLevelProgress2 = PlayerDataManager.GetRegionLevelProgress(regionName + pMissionMode.ToString());
                if (regionLevelProgress2 >= list.Count)
                {
                    return null;
                }
                return list[regionLevelProgress2];
            }
            if (!PlayerDataManager.OrderedMissions)
            {
                // Passes index 0, which is slot 0 in RandomMode and slot 2 in other modes.
                return GetRandomLevelData(regionName, pMissionMode);
            }
            int regionLevelProgress = PlayerDataManager.GetRegionLevelProgress(regionName + pMissionMode.ToString());
            if (regionLevelProgress < list.Count)
            {
                return list[regionLevelProgress];
            }
            return list[list.Count - 1];
        }
        Debug.LogError("eroo!!!");
        return null;
    }

    public static float GetCurrentMissionProgress(string regionName, LevelData.MissionMode pMissionMode)
    {
        List<LevelData> list = DataManager.GetLevelDataList(regionName, pMissionMode);
        if (list != null && list.Count != 0)
        {
            int count = PlayerDataManager.GetRegionLevelProgress(regionName + pMissionMode.ToString());
            float capity = list.Count;
            // Returns the completed fraction, clamped to at most 1. For example, progress 3 in a
            // list of 12 gives 0.25. A missing or empty list reports 1, as if complete.
            return Mathf.Clamp01((float)count / capity);
        }
        return 1f;
    }

    /// <summary>
    /// 获取所有致命器官击杀动物的数量
    /// </summary>
    /// <param name="extraShotInfo">Extra shot info to count as well, or null.</param>
    /// <returns></returns>
    public int GetGoalKills(AllShotInfo extraShotInfo)
    {
        int goalKills = 0;

        List<AllShotInfo> temp;

        // The extra record is added to a copy, so a hit not yet recorded can be tested without
        // changing allShotInfo.
        if (extraShotInfo != null)
        {
            temp = new List<AllShotInfo>();
            for (int i = 0; i < allShotInfo.Count; i++)
            {
                temp.Add(allShotInfo[i]);
            }
            temp.Add(extraShotInfo);
        }
        else
        {
            temp = this.allShotInfo;
        }

        // A record counts when it is a kill, the struck body part is a goal part, and the animal
        // is the level's target. If the level has no target name, nothing counts.
        for (int i = 0; i < temp.Count; i++)
        {
            if (temp[i].isKill)
            {
                if (IsShotGoalPart(temp[i].shotInfo.bodyData.BodyName))
                {
                    if (!string.IsNullOrEmpty(CurrentLevelData.target) && CurrentLevelData.target == temp[i].animalData.AnimalName)
                    {
                        goalKills++;
                    }
                }
            }
        }

        return goalKills;
    }

    public int GetHeartReward()
    {
        return Mathf.CeilToInt(heartCoffe);
    }

    public int GetLevelReward()
    {
        // Only Won and Lost set the bounty, and in Playing or Quit the previous bountCoffe is
        // returned again. For example, Won with bounsValue 100 gives 100, and Lost gives 20 with
        // at least one goal kill or 0 with none.
        switch (CurrentLeveState)
        {
            case LevelState.Won:
                {
                    bountCoffe = CurrentLevelData.bounsValue;
                }
                break;
            case LevelState.Lost:
                {
                    // MaxKills holds the goal-kill count last set by isLevelEnd.
                    if (MaxKills > 0)
                    {
                        bountCoffe = CurrentLevelData.bounsValue * 0.2f;
                    }
                    else
                    {
                        bountCoffe = 0.0f;
                    }
                }
                break;
        }
        return Mathf.CeilToInt(bountCoffe);
    }

    private void GetLevelState(Animal animal, bool is_neet_click)
    {
        // isLevelEnd also refreshes MaxKills from the recorded shots.
        CurrentLeveState = isLevelEnd(animal);
        if (CurrentLeveState != LevelState.Playing)
        {
            // Both event handlers that call this pass true. The end is then delayed 2 seconds,
            // unless a delay is already counting down, and animals freeze at once. Update sends
            // the end message when the delay runs out.
            if (is_neet_click)
            {
                if (clearLevelDelayTime <= 0.0f)
                {
                    clearLevelDelayTime = 2.0f;
                }

                SetGameEnd();
            }
            else
            {
                // Without the delay, the end message is sent immediately.
                Messager.OnLevelEnd(CurrentLeveState);
            }
        }
    }

    private List<Node> GetLowestAnimalNodes(Node[] levelNodes, int minAnimalKills)
    {
        // The first pass finds the smallest animal count among the nodes. The second keeps nodes
        // whose count is below that minimum plus minAnimalKills, so counts 0, 1 and 3 with a value
        // of 2 keep the first two nodes.
        int minAnimals = int.MaxValue;
        for (int i = 0; i < levelNodes.Length; i++)
        {
            int animCount = levelNodes[i].GetAnimaCount();
            if (animCount < minAnimals)
            {
                minAnimals = animCount;
            }
        }

        List<Node> result = new List<Node>();
        for (int j = 0; j < levelNodes.Length; j++)
        {
            if (levelNodes[j].GetAnimaCount() < minAnimals + minAnimalKills)
            {
                result.Add(levelNodes[j]);
            }
        }

        return result;
    }


    /// <summary>
    /// Spawn weight per node priority, indexed by Node.Region.
    /// </summary>
    static float[] priority = {0, 10, 20, 30, 30, 10 };

    /// <summary>
    /// Returns the summed priority weights of the candidate nodes, which is the total the roulette
    /// in RandomSpwanAnim draws from. The minimum is taken over all nodes, including nodes whose
    /// Region is 0, but only nodes with Region &gt; 0 can be candidates.
    /// </summary>
    private float GetLowestAnimalNodes(Node[] levelNodes, int minAnimalKills, out List<Node> result)
    {
        float priortys = 0.0f;
        int minAnimals = int.MaxValue;
        for (int i = 0; i < levelNodes.Length; i++)
        {
            int animCount = levelNodes[i].GetAnimaCount();
            if (animCount < minAnimals)
            {
                minAnimals = animCount;
            }
        }

        result = new List<Node>();
        priortys = 0.0f;
        for (int j = 0; j < levelNodes.Length; j++)
        {
            // Region indexes the priority table, so it must stay within 0..5. A value of 0 would
            // add no weight.
            if( levelNodes[j].Region > 0)
            {
                // For example, a Region 1 node and a Region 3 node at count 0 and a Region 2 node
                // at count 1, with minAnimalKills 1, keep the first two for a total weight of 10 +
                // 30 = 40.
                if (levelNodes[j].GetAnimaCount() < minAnimals + minAnimalKills)
                {
                    priortys +=  priority[levelNodes[j].Region];
                    result.Add(levelNodes[j]);
                }
            }
            
        }

        return priortys;
    }

    public int GetLungReward()
    {
        return Mathf.CeilToInt(lungCoffe);
    }

    public LevelData GetNextLevelData(LevelData crtLevelData)
    {
        return GetCurrentMissionByMode(crtLevelData);
    }

    private Node[] GetNodesLand(int regionIndex)
    {
        // Only nodes in InState are kept. An empty result is returned as null, which WaveSpwanAnim
        // treats as nothing to spawn.
        Node[] all = Singleton<NodeManager>.Instance.GetRegionIndexNodes(regionIndex);
        List<Node> temp = new List<Node>();

        for (int i = 0; i < all.Length; i++)
        {
            if (all[i].m_levelState == Node.LevelState.InState)
            {
                temp.Add(all[i]);
            }
        }

        return temp.Count != 0 ? temp.ToArray() : null;
    }

    public int GetQualityReward()
    {
        return Mathf.CeilToInt(qualityCoffe);
    }

    /// <summary>
    /// 随机一个关卡
    /// </summary>
    /// <param name="levelData"></param>
    /// <returns></returns>
    public LevelData GetRandomLevelData(LevelData levelData)
    {
        int mode = 0;

        // Selection 2 or 3 maps to slot 0 or 1 of the cached random picks, and any other selection
        // returns null.
        int index = PlayerDataManager.GetCurrentSelectMission(levelData.RegionName);

        if (index >= 2 && index <= 3)
        {
            mode = index - 2;
            return GetRandomLevelData(levelData.RegionName, levelData.missionMode, mode);
        }

        return null;
    }

    public LevelData GetRandomLevelData(string regionName, LevelData.MissionMode missionMode)
    {
        return GetRandomLevelData(regionName, missionMode, 0);
    }

    public LevelData GetRandomLevelData(string regionName, LevelData.MissionMode missionMode, int index)
    {
        List<LevelData> list = DataManager.GetLevelDataList(regionName, missionMode);
        // With ordered missions the cache is bypassed, and progress picks the mission, clamped to
        // the last one.
        if (PlayerDataManager.OrderedMissions)
        {
            int regionLevelProgress = PlayerDataManager.GetRegionLevelProgress(regionName + missionMode.ToString());
            if (regionLevelProgress < list.Count)
            {
                return list[regionLevelProgress];
            }
            return list[list.Count - 1];
        }

        // The cache for the region is built on first use.
        if (!allRandomMission.TryGetValue(regionName, out list))
        {
            list = UpdateRandomMission(regionName);
        }

        // RandomMode reads the slot at index, and other modes read slot 2, the special or
        // challenge pick.
        if (missionMode == LevelData.MissionMode.RandomMode)
        {
            return list[index];
        }

        return list[2];
    }

    public int GetReward()
    {
        // GetAllreward already sets bountCoffe, so the second GetLevelReward call returns the same
        // base. For example, Won with a bounty of 100, qualityCoffe 50 and two heart kills gives
        // 100 + 50 + 8 = 158 coins, which are added to the player's balance.
        GetAllreward();
        int totalCoins = GetLevelReward() + GetQualityReward() + GetHeartReward() + GetLungReward() + GetBrainReward();
        PlayerDataManager.AddCoinsOne(totalCoins);
        return totalCoins;
    }

    public LevelData GetTutorialMission(string regionName, LevelData.MissionMode pMissionMode)
    {
        // Always returns the first mission of the list, whatever the progress.
        List<LevelData> list = DataManager.GetLevelDataList(regionName, pMissionMode);
        if (list != null && list.Count != 0)
        {
            return list[0];
        }
        Debug.LogError("eroo!!!");
        return null;
    }

    private void InitAttack()
    {
        List<Animal> allAnimal = ListedUnity<Animal>.List;
        // Motion hunt and motion wave levels never judge attacking animals.
        if (CurrentLevelData.gameMode == LevelData.GameMode.Motion_Hunt_Mode || CurrentLevelData.gameMode == LevelData.GameMode.Motion_Wave_Mode)
        {
            // do not  judge swild level 
            findAttackPlayer = false;
            return;
        }
        // Each animal decides here whether it attacks. The flag is only ever set to true in this
        // loop, so it relies on StartLevel clearing it beforehand.
        for (int i = 0; i < allAnimal.Count; i++)
        {
            allAnimal[i].InitAttackPlayer();
            if (allAnimal[i].AttackPlayer)
            {
                findAttackPlayer = true;
            }
        }
    }

    public bool isEmptyScence(Animal emptyAnimal)
    {
        List<Animal> allAnimal = ListedUnity<Animal>.List;
        for (int i = 0; i < allAnimal.Count; i++)
        {
            // The given animal is skipped because it may still be listed while it is being killed
            // or leaving.
            if (allAnimal[i] != emptyAnimal)
            {
                if (allAnimal[i].IsLiveTarget)
                {
                    return false;
                }
            }
        }
        return true;
    }

    public bool isJudgeAttack()
    {
        return mLevelData.gameMode == LevelData.GameMode.Hunt_Mode && findAttackPlayer;
    }

    public LevelState isLevelEnd(Animal animal)
    {
        // Won is checked before Lost, so a kill that reaches the goal wins even if it leaves no
        // live targets.
        MaxKills = GetGoalKills(null);
        if (MaxKills >= CurrentLevelData.goal)
        {
            return LevelState.Won;
        }

        // A Hunt_Mode level is lost when no other live target remains.
        if (mLevelData.gameMode == LevelData.GameMode.Hunt_Mode && isEmptyScence(animal))
        {
            return LevelState.Lost;
        }

        // Otherwise the stored state is returned, so a level already Won or Lost stays that way.
        return CurrentLeveState;
    }

    bool isNeedStart = false;

    public bool isNeedStartLastCamera(AllShotInfo shotInfo)
    {
        // The pending shot is counted before it is recorded. Reaching the goal freezes the
        // animals, but the last camera runs only for levels with an animType and a performance
        // level above 1.
        if (GetGoalKills(shotInfo) >= CurrentLevelData.goal)
        {
            SetGameEnd();

            if (CurrentLevelData.animType != LevelData.AnimType.None && (int)Singleton<PerformanceManager>.Instance.GetCurrentPerFormanceLevel() > 1)
            {
                // Stays set until the next StartLevel and makes OnLevelTimeEnd ignore the
                // time-out.
                isNeedStart = true;
                return true;
            }
        }
        return false;
    }

    public bool isNotifyLevelTimeEnd()
    {
        return !isNeedStart;
    }

    public bool IsShotGoalPart(string body)
    {
        // A level without an organ name accepts any body part.
        return string.IsNullOrEmpty(CurrentLevelData.OrgameName) || ContainsGoal(body);
    }

    public void MotionSpwanAnim(int regionIndex)
    {
        AnimalData data = DataManager.GetAnimData(mLevelData.target);
        int goal = mLevelData.goal;
        int minSpawn = mLevelData.minSpwanCount;
        int spawned = 0;

        // Uses the same staged placement as SpwanAnim, without its final fill with random animals.
        Node[] regionIndexNodes = mLevelData.GetSpecificNode(regionIndex);
        if (regionIndexNodes != null)
        {
            RandomSpwanAnim(regionIndexNodes, data, goal - spawned, regionIndex);
            spawned = goal;
        }
        if ((spawned < minSpawn) && (mLevelData.PlaceNodeLevel > -1))
        {
            Node[] levelNodes = Singleton<NodeManager>.Instance.GetLevelNodes(regionIndex, mLevelData.PlaceNodeLevel);
            if (levelNodes != null)
            {
                RandomSpwanAnim(levelNodes, data, minSpawn - spawned, regionIndex);
                spawned = minSpawn;
            }
        }
        if (spawned < minSpawn)
        {
            Node[] nodeArray = Singleton<NodeManager>.Instance.GetAnimPlaceNode(regionIndex);
            if (nodeArray != null)
            {
                RandomSpwanAnim(nodeArray, data, minSpawn - spawned, regionIndex);
                spawned = minSpawn;
            }
        }
        InitAttack();
    }

    public void onAnimalExited(Animal animal)
    {
        GetLevelState(animal, true);
    }

    /// <summary>
    /// Only hits on live targets are recorded, so other animals never count toward goals or
    /// rewards.
    /// </summary>
    public void onAnimalHit(Animal animal, List<Animal.HitResult> hits, bool killed)
    {
        if (animal.IsLiveTarget)
        {
            allShotInfo.Add(new AllShotInfo(animal));
        }
    }

    public void onAnimalKilled(Animal animal)
    {
        // The level state is evaluated before achievements are granted.
        GetLevelState(animal, true);

        Animal.ShotInfo info = animal.GetLastShotInfo(false);
        bool isFirstBrain = true;
        bool isFirstHeart = true;
        bool isFirstLung = true;
        // Each organ grants its achievement at most once for this shot. A final achievement with
        // an empty part name is always added for the kill.
        for (int i = 0; info.hitResults != null; i++)
        {
            if (i >= info.hitResults.Count)
            {
                break;
            }
            if ((info.hitResults[i].bodyName.Contains("Brain") && isFirstBrain))
            {
                Singleton<AchievementManager>.Instance.AddAchievement(animal.AnimalData, mLevelData, currentWeapon, "Brain");
                isFirstBrain = false;
            }
            if ((info.hitResults[i].bodyName.Contains("Heart") && isFirstHeart))
            {
                Singleton<AchievementManager>.Instance.AddAchievement(animal.AnimalData, mLevelData, currentWeapon, "Heart");
                isFirstHeart = false;
            }
            if ((info.hitResults[i].bodyName.Contains("Lung") && isFirstLung))
            {
                Singleton<AchievementManager>.Instance.AddAchievement(animal.AnimalData, mLevelData, currentWeapon, "Lung");
                isFirstLung = false;
            }


        }
        Singleton<AchievementManager>.Instance.AddAchievement(animal.AnimalData, mLevelData, currentWeapon, string.Empty);
    }

    public void OnDestroy()
    {
        Messager.AnimalHit -= onAnimalHit;
        Messager.AnimalKilled -= onAnimalKilled;
        Messager.AnimalExited -= onAnimalExited;
        Messager.LevelEnded -= EndLevel;
        Messager.LevelTimeEnded -= OnLevelTimeEnd;
    }

    public void OnLevelTimeEnd(object obj)
    {
        if (isNotifyLevelTimeEnd())
        {
            // When an attacking animal is judged in Hunt_Mode, the time-out does not end the level
            // here.
            if (!isJudgeAttack())
            {
                if (CurrentLeveState == LevelState.Playing)
                {
                    CurrentLeveState = LevelState.Lost;
                }
                // Makes sure Update sends the end message on its next countdown, while keeping any
                // longer delay already pending.
                clearLevelDelayTime = Mathf.Max(0.01f, clearLevelDelayTime);
            }
            // All animals are notified in either case.
            List<Animal> allAnimal = ListedUnity<Animal>.List;
            for (int i = 0; i < allAnimal.Count; i++)
            {
                allAnimal[i].Notify(0, null);
            }

        }
    }

    public List<LevelData> PickUp(int size, List<LevelData> datas)
    {
        // Stays null when nothing is picked, which happens for a size of 0.
        List<LevelData> list = null;
        int remindLevelCount = datas.Count;
        // With fewer entries than requested, nothing is picked and each of the size slots is left
        // empty (null), not a shorter list.
        if (remindLevelCount < size)
        {
            Debug.LogError("Random Level Erro!!!!");
            return new List<LevelData>(new LevelData[size]);
        }
        // Selection sampling takes each entry with a chance of size over the entries left, so
        // exactly size entries come out in list order. With 5 entries and a size of 2, the first
        // entry is taken with a chance of 2 in 5. Once the entries left equal the picks still
        // needed, every remaining entry is taken.
        for (int i = 0; i < datas.Count; i++)
        {
            if (UnityEngine.Random.Range(0, remindLevelCount) < size)
            {
                if (list == null)
                {
                    list = new List<LevelData>();
                }
                list.Add(datas[i]);
                size--;
            }
            remindLevelCount--;
        }

        return list;
    }

    public AnimalData RandomAnimal()
    {
        // Falls back to the level's target when there is no random table name or the table is
        // missing.
        string randomName = mLevelData.RandomAnimalDataName;
        string name = mLevelData.target;
        if (!string.IsNullOrEmpty(randomName))
        {
            List<RandomAnimData> data = DataManager.GetRandomAnimDataList(randomName);
            if (data != null)
            {
                float allTime = 0.0f;
                int j = 0;
                for (j = 0; j < data.Count; j++)
                {
                    allTime += data[j].weight;
                }

                // Roulette over the weights: with weights 1 and 3 and a draw of 2.5, the draw is
                // not below 1, so 1 is subtracted, leaving 1.5, which picks the second entry.
                float random = UnityEngine.Random.value * allTime;
                for (j = 0; j < data.Count; j++)
                {
                    if (random < data[j].weight)
                    {
                        break;
                    }
                    random -= data[j].weight;
                }
                // A draw equal to the total passes every entry, so the last entry is taken.
                if (j == data.Count)
                {
                    j--;
                }
                name = data[j].animName;
            }
        }
        return DataManager.GetAnimData(name);
    }

    private void RandomSpwanAnim(Node[] allnodes, AnimalData data, int count, int regionIndex)
    {

        List<Node> candidates;
        // Candidates are the least crowded nodes with Region above 0, and totalWeight is the sum
        // of their priorities.
        float totalWeight = GetLowestAnimalNodes(allnodes, 1, out candidates);


        // Every animal gets the larger of the fill count and the requested count as its level
        // argument.
        int level = Mathf.Max(GetAnimalFillCount(CurrentLevelData.CurrentAnimalLevel), count);
        for (int loop = 0; loop < count; loop++)
        {
            // The loop subtracts weights until the draw falls inside one candidate, and the last
            // candidate takes any remainder. Weights 10 and 30 with a draw of 25 subtract 10,
            // leaving 15, which picks the second candidate.
            float draw = UnityEngine.Random.Range(0.0f, totalWeight);
            int j = 0;
            for (j = 0; j < candidates.Count; j++)
            {
                if (draw < priority[candidates[j].Region])
                {
                    break;
                }
                else if (j == candidates.Count - 1)
                {
                    break;
                }
                else
                {
                    draw -= priority[candidates[j].Region];
                }
            }

            // Only an empty candidate list leaves j equal to the count, and that iteration is
            // skipped without a retry.
            if (j == candidates.Count)
            {
                continue;
            }

            // A failed creation stops all further spawning in this call.
            if (Singleton<AnimalFactroy>.Instance.CreateAnim(data, candidates[j], regionIndex, level) == null)
            {
                return;
            }

            // Candidates are recomputed after each spawn because the new animal raises its node's
            // count, which spreads animals across nodes.
            totalWeight = GetLowestAnimalNodes(allnodes, 1, out candidates);
        }
    }

    private void RandomSpwanAnim(Node[] allnodes, Func<AnimalData> func, int count, int regionIndex)
    {
        List<Node> candidates;
        float totalWeight = GetLowestAnimalNodes(allnodes, 1, out candidates);


        int i = 0;
        int level = Mathf.Max(GetAnimalFillCount(CurrentLevelData.CurrentAnimalLevel), count);
        for (i = 0; i < count; i++)
        {

            float draw = UnityEngine.Random.Range(0.0f, totalWeight);
            int j = 0;

            for (j = 0; j < candidates.Count; j++)
            {
                if (draw < priority[candidates[j].Region])
                {
                    break;
                }
                else if (j == candidates.Count - 1)
                {
                    break;
                }
                else
                {
                    draw -= priority[candidates[j].Region];
                }
            }

            if (j == candidates.Count)
            {
                continue;
            }

            // The delegate is called for each animal, so each one is picked independently.
            if (Singleton<AnimalFactroy>.Instance.CreateAnim(func.Invoke(), candidates[j], regionIndex, level) == null)
            {
                return;
            }

            totalWeight = GetLowestAnimalNodes(allnodes, 1, out candidates);
        }
    }

    public void SetGameEnd()
    {
        List<Animal> allAnimal = ListedUnity<Animal>.List;
        for (int i = 0; i < allAnimal.Count; i++)
        {
            // Null entries in the animal list are skipped.
            if (allAnimal[i] != null)
            {
                allAnimal[i].SetGameEnd();
            }
        }
    }

    public void SetLevelEnd(LevelState state, float delay)
    {
        // The state is always replaced, but the delay and freeze start only when no end is
        // counting down, so the first delay wins.
        CurrentLeveState = state;
        if (clearLevelDelayTime <= 0.0f)
        {
            clearLevelDelayTime = delay;
            SetGameEnd();
        }
    }



    /// <summary>
    /// 固定关卡
    /// </summary>
    /// <param name="regionIndex"></param>
    public void SpwanAnim(int regionIndex)
    {
        AnimalData data = DataManager.GetAnimData(mLevelData.target);
        int goal = mLevelData.goal;
        int minSpawn = mLevelData.minSpwanCount;
        int spawned = 0;

        // Spawning runs in stages. First the goal animals go on the level's own nodes. Then
        // placement-level nodes and general placement nodes are used until minSpwanCount is
        // reached, and last, random animals fill up to the fill count. spawned records the
        // requested amount, not what the factory produced. For example, goal 2, minSpwanCount 5
        // and fill count 6 with all node sets present spawn 2, then 3, then 1 random animal.
        Node[] regionIndexNodes = mLevelData.GetSpecificNode(regionIndex);
        if (regionIndexNodes != null)
        {
            RandomSpwanAnim(regionIndexNodes, data, goal - spawned, regionIndex);
            spawned = goal;
        }
        if ((spawned < minSpawn) && (mLevelData.PlaceNodeLevel > -1))
        {
            Node[] levelNodes = Singleton<NodeManager>.Instance.GetLevelNodes(regionIndex, mLevelData.PlaceNodeLevel);
            if (levelNodes != null)
            {
                RandomSpwanAnim(levelNodes, data, minSpawn - spawned, regionIndex);
                spawned = minSpawn;
            }
        }
        if (spawned < minSpawn)
        {
            Node[] nodeArray = Singleton<NodeManager>.Instance.GetAnimPlaceNode(regionIndex);
            if (nodeArray != null)
            {
                RandomSpwanAnim(nodeArray, data, minSpawn - spawned, regionIndex);
                spawned = minSpawn;
            }
        }
        int fillCount = GetAnimalFillCount(mLevelData.CurrentAnimalLevel);
        if (spawned < fillCount)
        {
            Node[] nodeArray = Singleton<NodeManager>.Instance.GetAnimPlaceNode(regionIndex);
            RandomSpwanAnim(nodeArray, new Func<AnimalData>(RandomAnimal), fillCount - spawned, regionIndex);
        }

        // InitAttack runs after all spawning so every new animal is checked.
        InitAttack();
    }

    WeaponData currentWeapon;

    public void StartLevel()
    {
        isNeedStart = false;

        // On a replay reported by IsUseAgain, the previous shots and kill count are kept.
        if (!PlayerDataManager.IsUseAgain())
        {
            allShotInfo.Clear();
            MaxKills = 0;
        }

        // The weapon captured here is used for quality rewards and achievements.
        currentWeapon = SingletonDontDestoryUnity<GameManger>.Instance.Player.mWeaponTableData.CurrentData;
        CurrentLeveState = LevelState.Playing;
        currentProgress = 0.0f;
        clearLevelDelayTime = -1.0f;
        elapsedTime = 0.0f;
        currentLeftTime = mLevelData.levelTime;
        findAttackPlayer = false;

        // The layout named by the level data is loaded from Resources and instantiated. The nodes
        // are initialised after that, and then the camera is placed on the layout's CameraPath.
        GameObject pathObj = GameObject.Instantiate(Resources.Load(mLevelData.layoutName)) as GameObject;
        Singleton<NodeManager>.Instance.InitNode();
        CameraPath path = pathObj.GetComponentInChildren<CameraPath>();
        SingletonUnity<PlayerCamera>.Instance.SetPathPosition(mLevelData.startPostion, path);
        // Hunt_Mode spawns animals here, while other modes hand setup to SpecialLevelManager.
        if (mLevelData.gameMode == LevelData.GameMode.Hunt_Mode)
        {
            SpwanAnim(mLevelData.regionIndex);
        }
        else
        {
            SingletonUnity<SpecialLevelManager>.Instance.SpecialLevelManagerInit(this);
        }
    }

    public void Update()
    {
        // The end message fires once, on the frame the delay crosses zero.
        if (clearLevelDelayTime > 0.0f)
        {
            clearLevelDelayTime -= Time.deltaTime;
            if (clearLevelDelayTime <= 0.0f)
            {
                Messager.OnLevelEnd(CurrentLeveState);
            }
        }

        // The time-end message fires once, when the clock drops below zero, unless
        // GameHelperManager asks to stop level time. LeftTime is then held at zero.
        if (LeftTime > 0f)
        {
            LeftTime -= Time.deltaTime;
            if (LeftTime < 0f)
            {
                LeftTime = 0f;
                if (!SingletonUnity<GameHelperManager>.Instance.NeedStopLevelTime())
                {
                    Messager.OnLevelTimeEnd(null);
                }
            }
        }
        // Progress only ever increases, so added time never moves it back. For example, 45 seconds
        // left of 60 gives 0.25.
        float new_progress = Mathf.Clamp01(1f - LeftTime / CurrentLevelData.levelTime);

        if (Progress < new_progress)
        {
            Progress = new_progress;
        }
    }

    /// <summary>
    /// Builds three picks from levels that fit the player's level: two random missions, then one
    /// special or challenge mission at even odds. A slot that too few levels fit is left empty.
    /// </summary>
    public List<LevelData> UpdateRandomMission(string regionName)
    {
        List<LevelData> list = new List<LevelData>();
        List<LevelData> randomModes = FilterLevelData(DataManager.GetLevelDataList(regionName, LevelData.MissionMode.RandomMode), PlayerDataManager.GetPlayerLevel());
        List<LevelData> specialModes = FilterLevelData(DataManager.GetLevelDataList(regionName, LevelData.MissionMode.SpecialMode), PlayerDataManager.GetPlayerLevel());
        List<LevelData> chanllegeModes = FilterLevelData(DataManager.GetLevelDataList(regionName, LevelData.MissionMode.ChallengeMode), PlayerDataManager.GetPlayerLevel());

        // PickUp returns exactly the requested count, or that many nulls when too few levels fit.
        list.AddRange(PickUp(2, randomModes));
        // A roll below 50 on 0 to 99 picks a special mission, and any other roll picks a challenge
        // mission.
        if (UnityEngine.Random.Range(0, 100) < speciaisMissionRate)
        {
            list.AddRange(PickUp(1, specialModes));
        }
        else
        {
            list.AddRange(PickUp(1, chanllegeModes));
        }

        // Stores the picks, replacing any earlier list for the region.
        if (!allRandomMission.ContainsKey(regionName))
        {
            allRandomMission.Add(regionName, list);
            return list;
        }
        allRandomMission[regionName] = list;
        return list;
    }

    /// <summary>
    /// Replaces only the slot of the mission just played and keeps the rest. The cached random pair
    /// is excluded, so the new pick differs from both; when nothing else fits, the slot is kept.
    /// </summary>
    public List<LevelData> UpdateRandomMission(string regionName, LevelData data)
    {
        List<LevelData> list = new List<LevelData>();

        List<LevelData> cacheMission = null;
        // If the region has no cache yet, a full new set is built instead.
        if (!allRandomMission.TryGetValue(regionName, out cacheMission))
        {
            Debug.LogError("Random Level Erro!!!!" + "Player Level=" + PlayerDataManager.GetPlayerLevel());
            return UpdateRandomMission(regionName);
        }

        List<LevelData> randomModes = null;

        if (data.missionMode == LevelData.MissionMode.RandomMode)
        {
            // A random mission that is not in slot 0 is treated as slot 1.
            if (data.LevelName == cacheMission[0].LevelName)
            {
                // Both cached random picks are excluded. A null pick, which comes from an empty
                // fitting list, keeps the old slot.
                randomModes = FilterLevelData(DataManager.GetLevelDataList(regionName, LevelData.MissionMode.RandomMode), PlayerDataManager.GetPlayerLevel(), cacheMission[0], cacheMission[1]);
                list.Add(PickUp(1, randomModes)[0] ?? cacheMission[0]);
                list.Add(cacheMission[1]);
            }
            else
            {
                list.Add(cacheMission[0]);
                randomModes = FilterLevelData(DataManager.GetLevelDataList(regionName, LevelData.MissionMode.RandomMode), PlayerDataManager.GetPlayerLevel(), cacheMission[1], cacheMission[0]);
                list.Add(PickUp(1, randomModes)[0] ?? cacheMission[1]);
            }
            // Slot 2 is carried over unchanged.
            list.Add(cacheMission[2]);
        }
        else
        {
            list.Add(cacheMission[0]);
            list.Add(cacheMission[1]);
            // The played mission was in the special or challenge slot, so a new type is rolled at
            // even odds, excluding only the current slot 2.
            if (UnityEngine.Random.Range(0, 100) < speciaisMissionRate)
            {
                randomModes = FilterLevelData(DataManager.GetLevelDataList(regionName, LevelData.MissionMode.SpecialMode), PlayerDataManager.GetPlayerLevel(), cacheMission[2], null);
                list.Add(PickUp(1, randomModes)[0] ?? cacheMission[2]);
            }
            else
            {
                randomModes = FilterLevelData(DataManager.GetLevelDataList(regionName, LevelData.MissionMode.ChallengeMode), PlayerDataManager.GetPlayerLevel(), cacheMission[2], null);
                list.Add(PickUp(1, randomModes)[0] ?? cacheMission[2]);
            }
        }

        // The updated picks replace the cached list for the region.
        allRandomMission[regionName] = list;
        return list;
    }

    /// <summary>
    /// An iterator that spawns animals one by one, so it runs only when driven as a coroutine.
    /// </summary>
    public IEnumerator WaveSpwanAnim(int regionIndex)
    {
        int minSpawn = mLevelData.minSpwanCount;
        int spawned = 0;
        int informationLevel = GetAnimalFillCount(mLevelData.CurrentAnimalLevel);
        AnimalData data = DataManager.GetAnimData(mLevelData.target);
        // Only nodes in InState are used, and if there are none, nothing spawns.
        Node[] regionIndexNodes = GetNodesLand(regionIndex);

        while (regionIndexNodes != null && spawned < minSpawn)
        {
            // Picks uniformly among nodes within one animal of the least crowded node.
            List<Node> nodes = GetLowestAnimalNodes(regionIndexNodes, 2);
            Node node = nodes[UnityEngine.Random.Range(0, nodes.Count)];

            Animal anim = Singleton<AnimalFactroy>.Instance.CreateAnim(data, node, regionIndex, informationLevel);
            // Counted even when creation fails, so the loop stops after minSpwanCount attempts.
            spawned++;
            if (anim != null)
            {
                anim.SetAnimalData(data);
                anim.RegionIndex = regionIndex;
                anim.SetNode(node);
                // Placed at a free spot sized for the animal, facing a random whole-degree
                // heading.
                VectorXZ pos = node.GetRandomEmptyPosition(anim.Size);
                anim.Position = pos.toVector3(0f);
                anim.transform.eulerAngles = new Vector3(0f, (float)UnityEngine.Random.Range(0, 360), 0f);
                if (data.animalType == AnimalType.Deer)
                {
                    anim.InitGround();
                }
                // Waits 0.1 to 0.2 seconds after each created animal, so the animals appear spread
                // over time.
                yield return new WaitForSeconds(UnityEngine.Random.Range(0.1f, 0.2f));
            }
        }

        yield return null;
    }
}
