using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameManger : SingletonDontDestoryUnity<GameManger>
{
	public enum GameState
	{
		NONE,
		PLAYING
	}

	public static string string_0 = "LevelEvents";

	public static string string_1 = "WeaponStoreEvents";

	public static string string_2 = "WeaponUpgradeEvents";

	public static string string_3 = "upgrade_notification_dialog_tips";

	public static string string_4 = "upgrade_notification_dialog_tips_yes";

	public static string string_5 = "jump_weapon_import_click";

	public static string string_6 = "jump_weapon_import_ok";

	public static string string_7 = "AchievementEvent";

	public static string string_8 = "LimitTimeOfferEvents";

	public static string string_9 = "XPEvents";

	public static string string_10 = "PropUseEvents";

	public static string string_11 = "battery_use";

	public static string string_12 = "battery_buy";

	public static string string_13 = "drink_use";

	public static string string_14 = "drink_buy";

	public static string string_15 = "summoner_use";

	public static string string_16 = "summoner_buy";

	public static string string_17 = "EnergyEvents";

	public static string string_18 = "energy_notification_dialog_tips";

	public static string string_19 = "energy_notification_dialog_tips_yes";

	public static string string_20 = "energy_empty_tips";

	public static string string_21 = "jump_energy_buy";

	public static string string_22 = "energy_buy_Click";

	public static string string_23 = "energy_buy_ok";

	public static string string_24 = "IapEvents";

	public static string string_25 = "jump_diamond_direct";

	public static string string_26 = "jump_money_direct";

	public static string string_27 = "jump_diamond_weapon";

	public static string string_28 = "jump_diamond_upgrade";

	public static string string_29 = "jump_money_weapon";

	public static string string_30 = "jump_money_upgrade";

	public static string string_31 = "iap_buy_ok";

	public static string string_32 = "iap_buy_click";

	public static string string_33 = "rate_tips";

	public static string string_34 = "rate_click";

	public static string string_35 = "more_game_click";

	public static string string_36 = "Wild Hunter";

	public MenuUIManager.UIState NeedState;

	public AnimationCurve CameraMotionCurve;

	public AnimationCurve BulletMotionCurve;

	public int NumButton;

	private GameState gameState;

	[HideInInspector]
	public string ScenceName = string.Empty;

	private LevelManager levelManager;

	private Player player;

	public static AndroidJavaObject androidJavaObject_0;

	public static bool bool_0;

	public static AndroidJavaClass androidJavaClass_0;

	private static int nextNotificationId;

	public LevelManager LevelManager_0
	{
		get
		{
			return levelManager;
		}
	}

	public Player Player_0
	{
		get
		{
			return player;
		}
	}

	public string String_0
	{
		get
		{
			return ScenceName;
		}
		set
		{
			ScenceName = value;
		}
	}

	public void AddBuyPackage(PackageData packageData)
	{
		if (!string.IsNullOrEmpty(packageData.weaponName))
		{
			PlayerDataManager.SaveWeaponState(packageData.weaponName, 1L);
		}
		if (packageData.drinkCount > 0)
		{
			PlayerDataManager.AddDrink(packageData.drinkCount);
		}
		if (packageData.batteryCount > 0)
		{
			PlayerDataManager.AddBattery(packageData.batteryCount);
		}
		if (packageData.summonerCount > 0)
		{
			PlayerDataManager.AddSummoner(packageData.summonerCount);
		}
		if (packageData.diamondCount > 0)
		{
			PlayerDataManager.AddConisTwo(packageData.diamondCount);
		}
		if (packageData.CoinCount > 0)
		{
			PlayerDataManager.AddCoinsOne(packageData.CoinCount);
		}
	}

	public void AddBuyPackage(string packageName)
	{
		List<PackageData> packageDataList = DataManager.GetPackageDataList();
		int count = packageDataList.Count;
		PackageData packageData = null;
		for (int i = 0; i < count; i++)
		{
			string text = packageDataList[i].packageName;
			if (text == null)
			{
				text = packageDataList[i].weaponName;
			}
			if (packageName.Contains(text))
			{
				packageData = packageDataList[i];
				break;
			}
		}
		if (packageData != null)
		{
			AddBuyPackage(packageData);
		}
		else
		{
			Debug.LogWarning("No Package item!!!!");
		}
	}

	protected override void Awake()
	{
		base.Awake();
		// A copy that base.Awake destroyed (another is registered) does not start up again.
		if (SingletonDontDestoryUnity<GameManger>.Exists && this != null)
		{
			Screen.sleepTimeout = 60;
			InitPlatform();
			Singleton<PerformanceManager>.Instance.Init();
			SingletonDontDestoryUnity<DataManager>.Instance.InitData();
			PlayerDataManager.Init();
			Singleton<AchievementManager>.Instance.InitAchievement();
			Singleton<ImportUpdateManager>.Instance.Read();
			gameState = GameState.NONE;
			levelManager = new LevelManager();
			Messager.action_5 += OnLevelEnd;
		}
	}

	public void ClearNotification(int id)
	{
		if (androidJavaObject_0 != null)
		{
			object[] args = new object[1] { id };
			androidJavaObject_0.Call("CancelNotification", args);
		}
	}

	public void CreateBilling()
	{
		if (androidJavaObject_0 != null)
		{
			androidJavaObject_0.Call("internalStartBilling");
		}
	}

	public void CreaterPlayer()
	{
		if (player == null)
		{
			player = new GameObject("Player").AddComponent<Player>();
		}
		else
		{
			player.SetWeaponVisual(true);
		}
	}

	public void DirectToMarket()
	{
		if (androidJavaObject_0 != null)
		{
			androidJavaObject_0.Call("internalDirectToMarket");
		}
	}

	public void DirectToMoreGame()
	{
		if (androidJavaObject_0 != null)
		{
			androidJavaObject_0.Call("internalMoreGames");
		}
	}

	public void DisableFeatureView()
	{
		if (androidJavaObject_0 != null)
		{
			androidJavaObject_0.Call("internalHideFeatureView");
		}
	}

	public void DisableFullScreenExit()
	{
		if (androidJavaObject_0 != null)
		{
			androidJavaObject_0.Call("internalHideFullScreenSmall");
		}
	}

	public void EndCaseCamera()
	{
		SingletonUnity<PlayerCamera>.Instance.EndShowCase();
	}

	public void ExitGamein()
	{
		gameState = GameState.NONE;
		SingletonDontDestoryUnity<GameManger>.Instance.DisableFeatureView();
		if (LevelManager_0.CurrentLeveState == LevelManager.LevelState.Won)
		{
			LevelManager_0.LevelData_0 = LevelManager_0.GetNextLevelData(LevelManager_0.LevelData_0);
		}
		NeedState = MenuUIManager.UIState.ShowMissionState;
		UnloadResources();
		String_0 = "Main";
		Application.LoadLevel("Empty");
	}

	public void ExitGamein(MenuUIManager.UIState uiState)
	{
		gameState = GameState.NONE;
		SingletonDontDestoryUnity<GameManger>.Instance.DisableFeatureView();
		if (LevelManager_0.CurrentLeveState == LevelManager.LevelState.Won)
		{
			LevelManager_0.LevelData_0 = LevelManager_0.GetNextLevelData(LevelManager_0.LevelData_0);
		}
		NeedState = uiState;
		UnloadResources();
		String_0 = "Main";
		Application.LoadLevel("Empty");
	}

	public void FlurrySend(string eventName)
	{
		if (androidJavaObject_0 != null)
		{
			object[] args = new object[1] { eventName };
			androidJavaObject_0.Call("flurrySend", args);
		}
	}

	public void FlurrySend(string eventName, string paramName, string paramValue)
	{
		if (androidJavaObject_0 != null)
		{
			object[] args = new object[3] { eventName, paramName, paramValue };
			androidJavaObject_0.Call("flurrySendMap", args);
		}
	}

	public long GetElapsedRealTime()
	{
		if (androidJavaObject_0 != null)
		{
			return androidJavaObject_0.Call<long>("getElapsedRealTime");
		}
		return -1L;
	}

	public long GetServerTime()
	{
		if (androidJavaObject_0 != null)
		{
			return androidJavaObject_0.Call<long>("getServerTime");
		}
		return -1L;
	}

	public void InitCureve()
	{
		CameraMotionCurve = BulletMotionCurve;
	}

	public void InitPlatform()
	{
		androidJavaClass_0 = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		androidJavaObject_0 = androidJavaClass_0.GetStatic<AndroidJavaObject>("currentActivity");
	}

	public bool IsFullScreenSmallShowing()
	{
		if (!PlayerDataManager.ReadAddFree() && androidJavaObject_0 != null)
		{
			return androidJavaObject_0.Call<bool>("internalIsFullScreenSmallShowing");
		}
		return false;
	}

	public bool IsFulScreenSmallReady()
	{
		if (!PlayerDataManager.ReadAddFree() && androidJavaObject_0 != null)
		{
			return androidJavaObject_0.Call<bool>("internalIsFulScreenSmallReady");
		}
		return false;
	}

	public void LevelInternalEnd(LevelManager.LevelState levelState)
	{
		if (PlayerDataManager.GetGameHelper() > 2)
		{
			PlayerDataManager.int_16++;
		}
		SingletonDontDestoryUnity<AudioManager>.Instance.Stop(AudioManager.MUSIC_ATTACK, 0.5f);
		SingletonDontDestoryUnity<AudioManager>.Instance.Stop(AudioManager.MUSIC_WAVE, 0.5f);
		SingletonDontDestoryUnity<AudioManager>.Instance.Stop(AudioManager.MUSIC_MOTION, 0.5f);
		gameState = GameState.NONE;
		if (SingletonUnity<GameInUIManager>.Exists)
		{
			if (levelState != LevelManager.LevelState.Won)
			{
				PlayerDataManager.AddGameFaiure();
				if (Singleton<PerformanceManager>.Instance.GetCurrentPerFormanceLevel() != PerformanceManager.PerformanceLevel.Low && (LevelManager_0.LevelData_0.LevelName == PlayerDataManager.string_43 || LevelManager_0.LevelData_0.LevelName == PlayerDataManager.string_44 || LevelManager_0.LevelData_0.LevelName == PlayerDataManager.string_45))
				{
					SingletonUnity<GameInUIManager>.Instance.SetState(GameInUIManager.State.GameHelpOverState);
				}
				else if (LevelManager_0.LevelData_0.goal != 1 && LevelManager_0.MaxKills != 0 && !SingletonUnity<GameHelperManager>.Instance.GetHelperState(GameHelperManager.HelpState.TRUCK_STATE))
				{
					SingletonDontDestoryUnity<AudioManager>.Instance.PlaySound(AudioManager.SOUND_GAME_LOSE, 0.5f, 0f);
					SingletonUnity<GameInUIManager>.Instance.SetState(GameInUIManager.State.GamePreOverState);
				}
				else
				{
					SingletonDontDestoryUnity<AudioManager>.Instance.PlaySound(AudioManager.SOUND_GAME_LOSE, 0.5f, 0f);
					SingletonUnity<GameInUIManager>.Instance.SetState(GameInUIManager.State.GameOverState);
				}
				SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(string_0, "level_fail", LevelManager_0.LevelData_0.missionMode.ToString());
			}
			else
			{
				SingletonUnity<GameInUIManager>.Instance.SetState(GameInUIManager.State.GameOverState);
				SingletonDontDestoryUnity<AudioManager>.Instance.PlaySound(AudioManager.Const_GameWinSound, 0.5f, 0f);
				PlayerDataManager.RemoveGameFaiure();
				SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(string_0, "level_success", LevelManager_0.LevelData_0.missionMode.ToString());
				if (LevelManager_0.LevelData_0.missionMode == LevelData.MissionMode.CampaignMode || LevelManager_0.LevelData_0.missionMode == LevelData.MissionMode.SpecialMode || LevelManager_0.LevelData_0.missionMode == LevelData.MissionMode.ChallengeMode)
				{
					if (PlayerDataManager.bool_6)
					{
						PlayerDataManager.AddRegionLevelName(LevelManager_0.LevelData_0.RegionName + LevelManager_0.LevelData_0.missionMode);
					}
					else
					{
						LevelManager_0.UpdateRandomMission(PlayerDataManager.GetCurrentRegionName(), LevelManager_0.LevelData_0);
					}
				}
				else if (LevelManager_0.LevelData_0.missionMode == LevelData.MissionMode.LevelMode)
				{
					PlayerDataManager.AddRegionLevelName(LevelManager_0.LevelData_0.RegionName + LevelManager_0.LevelData_0.missionMode);
					Singleton<AchievementManager>.Instance.AddChievementRegionFinish(LevelManager_0.LevelData_0);
					if (SingletonDontDestoryUnity<GameManger>.Instance.LevelManager_0.GetCurrentMissionByMode(LevelManager_0.LevelData_0.RegionName, LevelData.MissionMode.LevelMode) == null)
					{
						List<RegionData> regionDataList = DataManager.GetRegionDataList();
						string currentRegionName = PlayerDataManager.GetCurrentRegionName();
						int num = -1;
						for (int i = 0; i < regionDataList.Count; i++)
						{
							if (regionDataList[i].RegionName == currentRegionName)
							{
								num = i;
								break;
							}
						}
						num++;
						if (num < regionDataList.Count)
						{
							PlayerDataManager.SetCurrentRegionState(regionDataList[num].RegionName);
						}
					}
				}
			}
			if (Player_0 != null)
			{
				Player_0.LevelEnd();
			}
		}
		SingletonUnity<PlayerCamera>.Instance.ShakeAmount = 0f;
		SingletonUnity<PlayerCamera>.Instance.transform.parent = null;
		SingletonUnity<PlayerCamera>.Instance.SetCameraState(PlayerCamera.State.Play);
		SingletonUnity<ViewManager>.Instance.SetDefaultMode();
		if (SingletonUnity<SpecialLevelManager>.Exists)
		{
			UnityEngine.Object.Destroy(SingletonUnity<SpecialLevelManager>.Instance.gameObject);
		}
	}

	private void MemoryUseShow()
	{
	}

	private void OnApplicationFocus(bool hasFocus)
	{
		if (hasFocus)
		{
			PlayerDataManager.UpdateNoChangeTime();
		}
	}

	protected override void OnDestroy()
	{
		if (Messager.action_5 != null)
		{
			Messager.action_5 -= OnLevelEnd;
		}
		if (levelManager != null)
		{
			levelManager.OnDestroy();
		}
		base.OnDestroy();
	}

	public void OnLevelEnd(LevelManager.LevelState levelState)
	{
		if (Singleton<PerformanceManager>.Instance.GetCurrentPerFormanceLevel() == PerformanceManager.PerformanceLevel.Low)
		{
			UnloadResources();
			StartCoroutine(WaitShow(levelState));
		}
		else
		{
			LevelInternalEnd(levelState);
			Invoke("UnloadResources", 2f);
		}
	}

	private void onPurcaseSuccess(string productId)
	{
		FlurrySend(string_24, string_31, productId);
		for (int i = 0; i < PlayerDataManager.string_46.Length; i++)
		{
			if (!productId.Equals(PlayerDataManager.string_46[i]))
			{
				continue;
			}
			if (!productId.Contains("money_199") && !productId.Contains("diamond_199"))
			{
				PlayerDataManager.SetAddFree();
				DisableFeatureView();
			}
			if (!productId.Contains("money") && !productId.Contains("diamond"))
			{
				string empty = string.Empty;
				empty = ((!productId.Contains("_499")) ? "Legdary Hunter Pack" : "Newbie Pack");
				if (SingletonUnity<MenuUIManager>.Exists)
				{
					SingletonUnity<MenuUIManager>.Instance.PackageBuyOk(empty);
				}
				else
				{
					AddBuyPackage(empty);
				}
				continue;
			}
			if (productId.Contains("money"))
			{
				PlayerDataManager.AddCoinsOne(PlayerDataManager.int_23[i]);
			}
			else
			{
				PlayerDataManager.AddConisTwo(PlayerDataManager.int_22[i - 6]);
			}
			PlayerDataManager.Save();
		}
	}

	public void Purchase(int productIndex)
	{
		if (androidJavaObject_0 != null)
		{
			object[] args = new object[1] { PlayerDataManager.string_46[productIndex] };
			androidJavaObject_0.Call("internalPurchase", args);
		}
	}

	public void RegisterEnergyNotification()
	{
		long num = PlayerDataManager.GetEnergyFullTimes() * 1000L;
		if (num > 0)
		{
			SetNotification(nextNotificationId++, num, string_36, "Your Hunting Pass is completely full.It's time to hunt!");
		}
	}

	public void RegisterImportTimeNotification()
	{
		ImportUpdateManager.UpdateWeaponInfo updi = null;
		long num = Singleton<ImportUpdateManager>.Instance.AlramManagerRegister(out updi) * 1000L;
		if (num > 0)
		{
			SetNotification(nextNotificationId++, num, string_36, "Your hunting gear upgrade is finished.");
		}
	}

	public void RegisterLocalNotification()
	{
		if (PlayerDataManager.ReadNotification(0))
		{
			RegisterEnergyNotification();
		}
		if (PlayerDataManager.ReadNotification(1))
		{
			RegisterImportTimeNotification();
		}
		RegisterReturnGameNotification(1);
		RegisterReturnGameNotification(3);
		RegisterReturnGameNotification(7);
		PlayerDataManager.SaveRegisterLocalId(nextNotificationId);
	}

	public void RegisterReturnGameNotification(int days)
	{
		DateTime now = DateTime.Now;
		DateTime dateTime = now.AddDays(days);
		DateTime dateTime2 = new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, 13, 0, 0);
		long num = (long)(dateTime2 - DateTime.Now).TotalSeconds * 1000L;
		if (num > 0)
		{
			SetNotification(nextNotificationId++, num, string_36, "Come back, more quests wait you to finish!");
		}
	}

	public void RemoveRegisterLocalNotification()
	{
		int registerLocalId = PlayerDataManager.GetRegisterLocalId();
		for (int i = 0; i < registerLocalId; i++)
		{
			ClearNotification(i);
		}
	}

	public void SetGameStateNone()
	{
		gameState = GameState.NONE;
	}

	public void SetLevel(LevelData levelData)
	{
		SetLevel(levelData, 1.5f);
	}

	public void SetLevel(LevelData levelData, float delay)
	{
		SingletonDontDestoryUnity<GameManger>.Instance.DisableFeatureView();
		NeedState = MenuUIManager.UIState.MainMenuState;
		LevelManager_0.LevelData_0 = levelData;
		PlayerDataManager.UsePlayerEnergy(levelData.energyCost, false);
		String_0 = LevelManager_0.LevelData_0.ScenceName;
		PlayerDataManager.string_40 = string.Empty;
		if (SingletonUnity<MenuUIManager>.Exists)
		{
			SingletonUnity<MenuUIManager>.Instance.SetEventDisEnable();
		}
		else
		{
			delay = 0.001f;
		}
		StartCoroutine(StartNextScence(delay));
	}

	public void SetNext()
	{
		SingletonDontDestoryUnity<GameManger>.Instance.DisableFeatureView();
		LevelManager_0.LevelData_0 = LevelManager_0.GetNextLevelData(LevelManager_0.LevelData_0);
		NeedState = MenuUIManager.UIState.ShowWeaponState;
		String_0 = "Main";
		UnloadResources();
		Application.LoadLevel("Empty");
	}

	public void SetNotification(int id, long delayMillis, string title, string message)
	{
		if (androidJavaObject_0 != null)
		{
			object[] args = new object[4] { id, delayMillis, title, message };
			androidJavaObject_0.Call("SetNotification", args);
		}
	}

	public void showFeatureView(int position)
	{
		if (!PlayerDataManager.ReadAddFree() && androidJavaObject_0 != null)
		{
			object[] args = new object[1] { position };
			androidJavaObject_0.Call("internalShowFeatureView", args);
		}
	}

	public void ShowFullScreen()
	{
		if (androidJavaObject_0 != null)
		{
			androidJavaObject_0.Call("internalHideFakeLoading");
		}
		if (!PlayerDataManager.ReadAddFree() && androidJavaObject_0 != null)
		{
			androidJavaObject_0.Call("interalShowFullScreen");
		}
	}

	public void ShowFullScreenExit()
	{
		if (!PlayerDataManager.ReadAddFree() && androidJavaObject_0 != null)
		{
			androidJavaObject_0.Call("interalShowFullScreenExit");
		}
	}

	public void ShowGameInFullScreen()
	{
		if (!PlayerDataManager.ReadAddFree() && androidJavaObject_0 != null)
		{
			androidJavaObject_0.Call("interalShowFullScreen");
		}
	}

	private void Start()
	{
		RemoveRegisterLocalNotification();
	}

	public void StartAttack(Animal animal)
	{
		NumButton = UnityEngine.Random.Range(2, 5);
		SingletonUnity<GameInUIManager>.Instance.animal = animal;
		SingletonUnity<GameInUIManager>.Instance.SetState(GameInUIManager.State.GameAttackState);
	}

	public void StartGc()
	{
		StopCoroutine("WaitTimeGc");
		StartCoroutine("WaitTimeGc");
	}

	public void StartLevel()
	{
		EndCaseCamera();
		SingletonUnity<GameInUIManager>.Instance.SetState(GameInUIManager.State.GamePlayState);
		LevelManager_0.StartLevel();
		gameState = GameState.PLAYING;
		player.SetWeaponIn();
	}

	private IEnumerator StartLoading()
	{
		yield return Application.LoadLevelAsync("Empty");
	}

	private IEnumerator StartNextScence(float delay)
	{
		yield return new WaitForSeconds(delay);
		Application.LoadLevel("Empty");
		Debug.LogError("Load Scene Empty -------");
	}

	public void Toatast(string text)
	{
		if (androidJavaObject_0 != null)
		{
			object[] args = new object[1] { text };
			androidJavaObject_0.Call("internalShowTotal", args);
		}
	}

	public void UnloadResources()
	{
		CancelInvoke("UnloadResources");
		List<Animal> animals = ListedUnity<Animal>.List;
		for (int i = 0; i < animals.Count; i++)
		{
			if (animals[i] != null)
			{
				UnityEngine.Object.Destroy(animals[i].gameObject);
			}
		}
		ListedUnity<Animal>.Clear();
		if (player != null)
		{
			player.LevelEnd();
			player.DestroyWeapon();
			UnityEngine.Object.Destroy(player.gameObject);
			player = null;
		}
		Singleton<AnimalFactroy>.Instance.Unload();
		Singleton<WeaponFactroy>.Instance.UnloadCurrentUse();
		if (SingletonUnity<PoolManager>.Exists)
		{
			SingletonUnity<PoolManager>.Instance.DestroyGameObject();
		}
		Resources.UnloadUnusedAssets();
		GC.Collect();
	}

	private void Update()
	{
		if (gameState == GameState.PLAYING)
		{
			LevelManager_0.Update();
		}
	}

	public void UpdatePlatform()
	{
	}

	private IEnumerator WaitShow(LevelManager.LevelState levelState)
	{
		yield return null;
		LevelInternalEnd(levelState);
	}

	public float WaitTime()
	{
		if (!PlayerDataManager.ReadAddFree() && androidJavaObject_0 != null)
		{
			float num = (5000f - androidJavaObject_0.Call<float>("internalGetLeftTime")) / 1000f;
			return (!(num <= 0f)) ? num : 0f;
		}
		return 0f;
	}

	private IEnumerator WaitTimeGc()
	{
		yield return new WaitForSeconds(1f);
		Resources.UnloadUnusedAssets();
	}
}
