/*
 * Runs the timed parts of the special level modes after SpecialLevelManagerInit has been given the
 * LevelManager. Wave_Mode starts the endless WaveGenerate coroutine, which picks nodes with
 * GetNodesLand, spawns animals in batches and now and then schedules one to attack the player. The
 * two motion modes spawn animals per region, and Update then advances levelProgress, sets camera
 * speed from SpeedCurve and jolts the camera on a frame count. TrigerNew moves to the next region
 * and TrigerTips makes animals react, both reading the shared regionIndex.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class SpecialLevelManager : SingletonUnity<SpecialLevelManager>
{


	public bool isStart = false;
	private LevelManager levelManager;
	private Player player;

	public AnimationCurve SpeedCurve;
	private float levelProgress = 0.0f;
	private float speedRatio;
	private float attackTime;
	private float delayTime;
	private float newWaveTime;
	private int moveMaxFrame;
	private float shock = 1.5f;
	private int moveFrame = 1;
	private int regionIndex = 1;
	private int MaxRegionIndex;
	private float attackPlayerTime = 100.0f;
	private float animalSpowanIntervalTimeMin = 6.0f;
	private float animalSpowanIntervalTimeMax = 9.0f;
	private float spawnCDMin = 1.5f;
	private float spawnCDMax = 2.5f;



	/// <summary>
	/// Picks up to count distinct InState nodes of the level's region, or region 3 for a Duck
	/// target, every subset equally likely and list order kept: each node is taken with chance
	/// remaining count over remaining nodes, so 2 in 4 for the first of four when count is 2. A
	/// count at least the node count takes all; null means nothing was picked.
	/// </summary>
	Node[] GetNodesLand(int count)
	{
		List<Node> returnPlaces = new List<Node>();
		int index = levelManager.CurrentLevelData.regionIndex;
		if (DataManager.GetAnimData(levelManager.CurrentLevelData.target).animalType == AnimalType.Duck)
		{
			index = 3;
		}
		Node[] AllNodes = Singleton<NodeManager>.Instance.GetRegionIndexNodes(index);
		List<Node> ableNodes = new List<Node>();
		for (int i = 0; i < AllNodes.Length; i++)
		{
			if (AllNodes[i].m_levelState == Node.LevelState.InState)
			{
				ableNodes.Add(AllNodes[i]);
			}
		}
		int AblePlaceNum = ableNodes.Count;
		for (int i = 0; i < ableNodes.Count; i++)
		{
			if (UnityEngine.Random.Range(0, ableNodes.Count - i) < count)
			{
				returnPlaces.Add(ableNodes[i]);
				count--;
			}
		}
		if (returnPlaces.Count != 0)
		{
			return returnPlaces.ToArray();
		}
		return null;
	}

	/// <summary>
	/// True only in Motion_Hunt_Mode on the final region: starting at region 2 with regionCount 3
	/// gives MaxRegionIndex 5, so regions 2, 3 and 4 are played and 4 is last.
	/// </summary>
	public bool isLastWave()
	{
		if (levelManager == null)
			return false;
		if (levelManager.CurrentLevelData.gameMode != LevelData.GameMode.Motion_Hunt_Mode)
			return false;

		return regionIndex == MaxRegionIndex - 1;
	}

	/// <summary>
	/// Stops this component's coroutines, including the endless WaveGenerate loop and pending
	/// SetFlee and StartAttackWait runs.
	/// </summary>
	protected override void OnDestroy()
    {
        base.OnDestroy();
        StopAllCoroutines ();
	}

	/// <summary>
	/// Sends animals fleeing away from the node one at a time, waiting a random minTime to maxTime
	/// between each. Animals with IsFleeing set or IsLiveTarget clear are skipped, but the wait still
	/// happens.
	/// </summary>
	IEnumerator SetFlee(List<Animal> animals, Node placeNode, float minTime, float maxTime)
	{
		float minT = minTime;
		float maxT = maxTime;
		float minD = minTime;
		float maxD = minTime;
		for (int i = 0; i < animals.Count; i++)
		{
			if (!animals[i].IsFleeing && animals[i].IsLiveTarget)
			{
				animals[i].Flee(0, new VectorXZ(animals[i].Position.x, animals[i].Position.z) - placeNode.Position);
			}
			yield return new WaitForSeconds(UnityEngine.Random.Range(minT, maxT));
		}
	}

	/// <summary>
	/// Must run before Update or the trigger methods, which read levelManager; TrigerNew ignores
	/// calls for the first second after it.
	/// </summary>
	public void SpecialLevelManagerInit(LevelManager levelManager)
	{
		this.levelManager = levelManager;
		this.regionIndex = levelManager.CurrentLevelData.regionIndex;
		player = SingletonDontDestoryUnity<GameManger>.Instance.Player;
		newWaveTime = Time.time + 1.0f;
		switch (levelManager.CurrentLevelData.gameMode)
		{
			case LevelData.GameMode.Wave_Mode:
				// Progress, camera speed and jolts stay off in this mode because Update checks
				// isStart.
				isStart = false;
				StartCoroutine(WaveGenerate());
				SingletonDontDestoryUnity<AudioManager>.Instance.PlayMusic(AudioManager.MUSIC_WAVE, true, 1f, 0f, 1f);
				break;
			case LevelData.GameMode.Motion_Wave_Mode:
				shock *= player.CurrentWeapon.TruckWeaponData.shock;
				// Lower weapon frequency means longer gaps: frequency 0.8 gives Lerp(100, 600,
				// 0.2) = 200, so moveMaxFrame is 200; Mathf.Lerp clamps the factor to 0..1.
				attackPlayerTime = Mathf.Lerp(100.0f, 600.0f, 1.0f - player.CurrentWeapon.TruckWeaponData.frequency);
				moveMaxFrame = Mathf.CeilToInt(attackPlayerTime);
				SingletonUnity<ViewManager>.Instance.DisableShadowsBeforeRegister();
				StartCoroutine(levelManager.WaveSpwanAnim(regionIndex));
				isStart = true;
				MaxRegionIndex = regionIndex + levelManager.CurrentLevelData.regionCount;
				SingletonDontDestoryUnity<AudioManager>.Instance.PlayMusic(AudioManager.MUSIC_MOTION, true, 1f, 0f, 1f);
				break;
			case LevelData.GameMode.Motion_Hunt_Mode:
				shock *= player.CurrentWeapon.TruckWeaponData.shock;
				attackPlayerTime = Mathf.Lerp(100.0f, 600.0f, 1.0f - player.CurrentWeapon.TruckWeaponData.frequency);
				moveMaxFrame = Mathf.CeilToInt(attackPlayerTime);
				SingletonUnity<ViewManager>.Instance.DisableShadowsBeforeRegister();
				levelManager.MotionSpwanAnim(levelManager.CurrentLevelData.regionIndex);
				isStart = true;
				MaxRegionIndex = regionIndex + levelManager.CurrentLevelData.regionCount;
				SingletonDontDestoryUnity<AudioManager>.Instance.PlayMusic(AudioManager.MUSIC_MOTION, true, 1f, 0f, 1f);
				break;
		}
	}

	// Use this for initialization
	void Start()
	{

	}

	/// <summary>
	/// After waitTime, attacks only if no other animal has both IsLiveTarget and IsAttacking set, so
	/// only one attacker is active at a time.
	/// </summary>
	IEnumerator StartAttackWait(Animal animal, float waitTime)
	{
		float minT = waitTime;
		float maxT = waitTime;
		yield return new WaitForSeconds(minT);
		// Checked after the wait, so an attack another animal started meanwhile blocks this one,
		// and the animal must still be a live target.
		List<Animal> animals = ListedUnity<Animal>.List;
		bool ableToAttack = true;
		for (int i = 0; i < animals.Count; i++)
		{
			if (animals[i] != animal && animals[i].IsLiveTarget && animals[i].IsAttacking)
			{
				ableToAttack = false;
				break;
			}
		}
		if (animal.IsLiveTarget && ableToAttack)
		{
			animal.StartAttack();
		}
	}

	/// <summary>
	/// newWaveTime is set only at init, so after its first second each call in a motion mode moves
	/// regionIndex on by one and spawns there; other modes ignore the call.
	/// </summary>
	public void TrigerNew()
	{
		if (Time.time >= newWaveTime)
		{
			if (levelManager.CurrentLevelData.gameMode == LevelData.GameMode.Motion_Hunt_Mode)
			{
				regionIndex++;
				levelManager.MotionSpwanAnim(regionIndex);
			}
			if (levelManager.CurrentLevelData.gameMode == LevelData.GameMode.Motion_Wave_Mode)
			{
				regionIndex++;
				StartCoroutine(levelManager.WaveSpwanAnim(regionIndex));
			}
		}
	}

	public void TrigerTips(string regoinName)
	{
		if (levelManager.CurrentLevelData.gameMode == LevelData.GameMode.Motion_Hunt_Mode)
		{
			var ans = ListedUnity<Animal>.List;
			for (int i = 0; i < ans.Count; i++)
			{
				ans[i].Notify(0, null);
			}
		}
		if (levelManager.CurrentLevelData.gameMode == LevelData.GameMode.Motion_Wave_Mode)
		{
			var animals = new List<Animal>();
			// Every occurrence of Tip is removed, so a tip named RockTip selects the node named
			// Rock in the current region.
			string NodeName = regoinName.Replace("Tip", string.Empty);

			var regionNodes = Singleton<NodeManager>.Instance.GetRegionIndexNodes(regionIndex);
			Node placeNode = null;
			for (int i = 0; i < regionNodes.Length; i++)
			{
				if (regionNodes[i].gameObject.name == NodeName)
				{
					placeNode = regionNodes[i];
					animals = regionNodes[i].Animals;
					break;
				}
			}
			// With no matching node the list stays empty, so the null placeNode is never read.
			StartCoroutine(SetFlee(animals, placeNode, 0.5f, 1.5f));
		}
	}


	// Update is called once per frame
	void Update()
	{

		if (isStart)
		{
			// Progress grows by deltaTime / levelTime, so with levelTime 60 it reaches 0.5 after
			// 30 seconds of scaled time.
			levelProgress += Time.deltaTime / levelManager.CurrentLevelData.levelTime;
			levelProgress = Mathf.Clamp01(levelProgress);
			speedRatio = SpeedCurve.Evaluate(levelProgress);
			SingletonUnity<PlayerCamera>.Instance.MoveSpeed(speedRatio);
			UpdateJolt();
			if (levelProgress >= 1.0f)
			{
				// isStart is cleared either way, so during the camera's last show the time-end
				// message is skipped, not delayed.
				if (!SingletonUnity<PlayerCamera>.Instance.IsDoingLastShow())
				{
					Messager.OnLevelTimeEnd(null);
				}
				isStart = false;
			}
		}
	}

	/// <summary>
	/// Counts frames, not seconds, while time scale is above 0.2 and the truck helper is off. With
	/// moveMaxFrame 200 a strong jolt lands on frame 201 and a weaker one on 216, then the count
	/// restarts at 0.
	/// </summary>
	private void UpdateJolt()
	{
		if (Time.timeScale > 0.2f && !SingletonUnity<GameHelperManager>.Instance.GetHelperState(GameHelperManager.HelpState.TRUCK_STATE))
		{
			moveFrame++;
			if (moveFrame > moveMaxFrame)
			{
				if (moveFrame == moveMaxFrame + 1)
				{
					SingletonUnity<PlayerCamera>.Instance.ApplyJolt(shock * UnityEngine.Random.Range(0.85f, 1.05f));
				}
				else
				{
					if (moveFrame == moveMaxFrame + 16)
					{
						SingletonUnity<PlayerCamera>.Instance.ApplyJolt(shock * UnityEngine.Random.Range(0.3f, 0.5f));
						moveFrame = 0;
					}
				}
			}
		}
	}

	/// <summary>
	/// Endless Wave_Mode loop: each batch picks one or two nodes, spawns minSpwanCount animals on
	/// them spaced by spawnCDMin to spawnCDMax seconds, then waits the interval range; Duck targets
	/// use shorter gaps.
	/// </summary>
	public IEnumerator WaveGenerate()
	{
		var initInfo = levelManager.CurrentLevelData;
		int totalCount = initInfo.goal;
		int minSpawn = initInfo.minSpwanCount;
		int curentSpawnCount = 0;
		int fillCount = levelManager.GetAnimalFillCount(levelManager.CurrentLevelData.CurrentAnimalLevel);
		var animalData = DataManager.GetAnimData(initInfo.target);
		if (animalData.animalType != AnimalType.Duck)
		{
			animalSpowanIntervalTimeMin = 6.0f;
			animalSpowanIntervalTimeMax = 9.0f;
			spawnCDMin = 1.5f;
			spawnCDMax = 2.5f;
		}
		else
		{
			animalSpowanIntervalTimeMin = 2f;
			animalSpowanIntervalTimeMax = 4f;
			spawnCDMin = 0.5f;
			spawnCDMax = 1.5f;
		}

		Node[] nodes = null;
		float recoder = 0;
		attackTime = Time.time;
		if (levelManager.CurrentLevelData.attackPlayerValue > -1 && animalData.attackChance > -1)
		{
			levelManager.FindAttackPlayer = true;
			delayTime = UnityEngine.Random.Range(3f, 5f);
		}
		while (true)
		{
			nodes = GetNodesLand(UnityEngine.Random.Range(1, 3));
			curentSpawnCount = 0;
			recoder = UnityEngine.Random.Range(animalSpowanIntervalTimeMin, animalSpowanIntervalTimeMax);
			// With no InState node in the region the batch is skipped and tried again later.
			while (nodes != null && curentSpawnCount < minSpawn)
			{
				curentSpawnCount++;
				// The attack timer counts down by the time since the previous spawn, so it
				// advances only at spawns.
				delayTime -= Time.time - attackTime;
				attackTime = Time.time;
				Node ableNode = nodes[UnityEngine.Random.Range(0, nodes.Length)];
				var animal = Singleton<AnimalFactroy>.Instance.CreateAnim(animalData, ableNode, levelManager.CurrentLevelData.regionIndex, fillCount);
				if (animal != null)
				{
					if (animalData.animalType == AnimalType.Duck)
					{
						animal.Position = ableNode.transform.position + new Vector3(UnityEngine.Random.Range(-1.0f, 1.0f), 0, UnityEngine.Random.Range(-1.0f, 1.0f));
						animal.transform.rotation = ableNode.transform.rotation;
						animal.Fly();
					}
					else
					{
						var place = ableNode.GetRandomEmptyPosition(animal.Size);
						animal.SetNode(ableNode);
						animal.Position = place.toVector3(0);
						animal.transform.rotation = ableNode.transform.rotation;
						animal.Flee(0, new VectorXZ(animal.Position.x, animal.Position.z) - ableNode.Position);
					}
					if (delayTime <= 0)
					{
						if (levelManager.CurrentLevelData.attackPlayerValue > -1 && animal.AnimalData.attackChance > -1)
						{
							// attackPlayerValue 100 always attacks; otherwise the chance is value
							// times attackChance out of 10000, so 20 and 50 give 10%.
							if (levelManager.CurrentLevelData.attackPlayerValue == 100 || UnityEngine.Random.Range(0, 10000) < levelManager.CurrentLevelData.attackPlayerValue * animal.AnimalData.attackChance)
							{
								StartCoroutine(StartAttackWait(animal, UnityEngine.Random.Range(2.5f, 4f)));
							}
						}
						// Reset whether or not an attack was scheduled.
						delayTime = UnityEngine.Random.Range(5.5f, 8.5f);
					}
					yield return new WaitForSeconds(UnityEngine.Random.Range(spawnCDMin, spawnCDMax));
				}
				else
				{
					// A failed creation ends the batch early and retries after one second.
					recoder = 1f;
					break;
				}
			}
			yield return new WaitForSeconds(recoder);
		}
	}
}
