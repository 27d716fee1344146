/*
 * Keeps one persistent game controller that starts the data, achievement and performance managers
 * and runs the level loop. It switches between menu and level scenes by storing NextSceneName and
 * loading the Empty scene. Every native feature (ads, billing, analytics, notifications, server
 * time) is a call on the activity in androidJavaObject_0, and each call does nothing, or returns
 * -1 or false, when no activity was obtained. A level runs from SetLevel through CreaterPlayer and
 * StartLevel, which sets PLAYING so Update ticks LevelManager. Messager.LevelEnded then calls
 * OnLevelEnd, which shows the result and unloads the level.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameManger : SingletonDontDestoryUnity<GameManger>
{
	/// <summary>
	/// Only PLAYING makes Update tick the level; every end, exit and reset path sets NONE.
	/// </summary>
	public enum GameState
	{
		NONE,
		PLAYING
	}

	/// <summary>
	/// Analytics names passed to FlurrySend, either as the event itself or as a parameter name or
	/// value under one of the grouped event names.
	/// </summary>
	public static string FLURRY_LEVEL_EVENTS = "LevelEvents";

	public static string FLURRY_WEAPON_STORE_EVENTS = "WeaponStoreEvents";

	public static string FLURRY_WEAPON_UPGRADE_EVENTS = "WeaponUpgradeEvents";

	public static string FLURRY_UPGRADE_NOTIFICATION_TIPS = "upgrade_notification_dialog_tips";

	public static string FLURRY_UPGRADE_NOTIFICATION_TIPS_YES = "upgrade_notification_dialog_tips_yes";

	public static string FLURRY_JUMP_WEAPON_IMPORT_CLICK = "jump_weapon_import_click";

	public static string FLURRY_JUMP_WEAPON_IMPORT_OK = "jump_weapon_import_ok";

	public static string FLURRY_ACHIEVEMENT_EVENT = "AchievementEvent";

	public static string FLURRY_LIMIT_TIME_OFFER_EVENTS = "LimitTimeOfferEvents";

	public static string FLURRY_XP_EVENTS = "XPEvents";

	public static string FLURRY_PROP_USE_EVENTS = "PropUseEvents";

	public static string FLURRY_BATTERY_USE = "battery_use";

	public static string FLURRY_BATTERY_BUY = "battery_buy";

	public static string FLURRY_DRINK_USE = "drink_use";

	public static string FLURRY_DRINK_BUY = "drink_buy";

	public static string FLURRY_SUMMONER_USE = "summoner_use";

	public static string FLURRY_SUMMONER_BUY = "summoner_buy";

	public static string FLURRY_ENERGY_EVENTS = "EnergyEvents";

	public static string FLURRY_ENERGY_NOTIFICATION_TIPS = "energy_notification_dialog_tips";

	public static string FLURRY_ENERGY_NOTIFICATION_TIPS_YES = "energy_notification_dialog_tips_yes";

	public static string FLURRY_ENERGY_EMPTY_TIPS = "energy_empty_tips";

	public static string FLURRY_JUMP_ENERGY_BUY = "jump_energy_buy";

	public static string FLURRY_ENERGY_BUY_CLICK = "energy_buy_Click";

	public static string FLURRY_ENERGY_BUY_OK = "energy_buy_ok";

	public static string FLURRY_IAP_EVENTS = "IapEvents";

	public static string FLURRY_JUMP_DIAMOND_DIRECT = "jump_diamond_direct";

	public static string FLURRY_JUMP_MONEY_DIRECT = "jump_money_direct";

	public static string FLURRY_JUMP_DIAMOND_WEAPON = "jump_diamond_weapon";

	public static string FLURRY_JUMP_DIAMOND_UPGRADE = "jump_diamond_upgrade";

	public static string FLURRY_JUMP_MONEY_WEAPON = "jump_money_weapon";

	public static string FLURRY_JUMP_MONEY_UPGRADE = "jump_money_upgrade";

	public static string FLURRY_IAP_BUY_OK = "iap_buy_ok";

	public static string FLURRY_IAP_BUY_CLICK = "iap_buy_click";

	public static string FLURRY_RATE_TIPS = "rate_tips";

	public static string FLURRY_RATE_CLICK = "rate_click";

	public static string FLURRY_MORE_GAME_CLICK = "more_game_click";

	/// <summary>
	/// Title used by every local notification that the Register methods schedule.
	/// </summary>
	public static string NOTIFICATION_TITLE = "Wild Hunter";

	/// <summary>
	/// Set by SetLevel, SetNext and both ExitGamein overloads just before each scene change.
	/// </summary>
	public MenuUIManager.UIState NeedState;

	public AnimationCurve CameraMotionCurve;

	public AnimationCurve BulletMotionCurve;

	/// <summary>
	/// Set to 2, 3 or 4 by StartAttack.
	/// </summary>
	public int NumButton;

	private GameState gameState;

	[HideInInspector]
	public string ScenceName = string.Empty;

	private LevelManager levelManager;

	private Player player;

	/// <summary>
	/// Current Android activity, fetched in InitPlatform; every native call is skipped while it is
	/// null.
	/// </summary>
	public static AndroidJavaObject androidJavaObject_0;

	public static bool bool_0;

	public static AndroidJavaClass unityPlayerClass;

	/// <summary>
	/// Starts at 0 and grows by one per scheduled notification; RegisterLocalNotification saves its
	/// value so Start can cancel ids 0 up to it on the next launch.
	/// </summary>
	private static int nextNotificationId;

	public LevelManager LevelManager
	{
		get
		{
			return levelManager;
		}
	}

	public Player Player
	{
		get
		{
			return player;
		}
	}

	public string NextSceneName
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

	/// <summary>
	/// Grants each part of a package on its own: a named weapon is saved with state 1, and each
	/// count is added only when above zero, so zero or negative counts grant nothing.
	/// </summary>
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

	/// <summary>
	/// Takes the first entry whose packageName, or weaponName when packageName is null, occurs
	/// anywhere inside the given name, so list order decides overlaps. Example: an entry named Pack
	/// would match both pack names used in onPurcaseSuccess. With no match only a warning is
	/// logged.
	/// </summary>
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
			// Unity reads sleepTimeout in seconds, so the screen may sleep after 60 seconds
			// without input.
			Screen.sleepTimeout = 60;
			InitPlatform();
			Singleton<PerformanceManager>.Instance.Init();
			SingletonDontDestoryUnity<DataManager>.Instance.InitData();
			PlayerDataManager.Init();
			Singleton<AchievementManager>.Instance.InitAchievement();
			Singleton<ImportUpdateManager>.Instance.Read();
			gameState = GameState.NONE;
			levelManager = new LevelManager();
			// OnDestroy removes this handler, so a destroyed manager is not called at level end.
			Messager.LevelEnded += OnLevelEnd;
		}
	}

	public void ClearNotification(int id)
	{
		if (androidJavaObject_0 != null)
		{
			// The id must be the one passed to SetNotification.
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

	/// <summary>
	/// An existing player is reused and only its weapon is shown again; UnloadResources resets
	/// player to null, so the next level builds a new one.
	/// </summary>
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

	/// <summary>
	/// A won level moves CurrentLevelData to the next level before leaving, so it already points
	/// there when the Main scene is shown; the overload below does the same with a chosen menu
	/// state.
	/// </summary>
	public void ExitGamein()
	{
		gameState = GameState.NONE;
		SingletonDontDestoryUnity<GameManger>.Instance.DisableFeatureView();
		if (LevelManager.CurrentLeveState == LevelManager.LevelState.Won)
		{
			LevelManager.CurrentLevelData = LevelManager.GetNextLevelData(LevelManager.CurrentLevelData);
		}
		NeedState = MenuUIManager.UIState.ShowMissionState;
		UnloadResources();
		NextSceneName = "Main";
		Application.LoadLevel("Empty");
	}

	public void ExitGamein(MenuUIManager.UIState uiState)
	{
		gameState = GameState.NONE;
		SingletonDontDestoryUnity<GameManger>.Instance.DisableFeatureView();
		if (LevelManager.CurrentLeveState == LevelManager.LevelState.Won)
		{
			LevelManager.CurrentLevelData = LevelManager.GetNextLevelData(LevelManager.CurrentLevelData);
		}
		NeedState = uiState;
		UnloadResources();
		NextSceneName = "Main";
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

	/// <summary>
	/// Returns -1 when there is no activity, so callers can tell a missing time from a real one;
	/// GetServerTime does the same.
	/// </summary>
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

	/// <summary>
	/// AnimationCurve is a reference type, so afterwards both fields share one curve object.
	/// </summary>
	public void InitCureve()
	{
		CameraMotionCurve = BulletMotionCurve;
	}

	/// <summary>
	/// Reads UnityPlayer's static currentActivity field; all later native calls go through this
	/// object.
	/// </summary>
	public void InitPlatform()
	{
		unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		androidJavaObject_0 = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
	}

	/// <summary>
	/// With ReadAddFree true no ad is queried and false is returned; the other ad methods use the
	/// same gate.
	/// </summary>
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

	/// <summary>
	/// Stops the three music tracks with a 0.5 fade argument. While the in-game UI exists it picks
	/// the result screen and records progress. The camera and view are then always reset, and the
	/// special level manager is removed.
	/// </summary>
	public void LevelInternalEnd(LevelManager.LevelState levelState)
	{
		// Missions are counted only once GetGameHelper is above 2.
		if (PlayerDataManager.GetGameHelper() > 2)
		{
			PlayerDataManager.EndedMissionCount++;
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
				// A loss on any of the three tutorial levels shows the help screen instead of a
				// lose screen, unless performance is Low.
				if (Singleton<PerformanceManager>.Instance.GetCurrentPerFormanceLevel() != PerformanceManager.PerformanceLevel.Low && (LevelManager.CurrentLevelData.LevelName == PlayerDataManager.TutorialTruckLevel || LevelManager.CurrentLevelData.LevelName == PlayerDataManager.TutorialShotLevel || LevelManager.CurrentLevelData.LevelName == PlayerDataManager.TutorialThermalLevel))
				{
					SingletonUnity<GameInUIManager>.Instance.SetState(GameInUIManager.State.GameHelpOverState);
				}
				else if (LevelManager.CurrentLevelData.goal != 1 && LevelManager.MaxKills != 0 && !SingletonUnity<GameHelperManager>.Instance.GetHelperState(GameHelperManager.HelpState.TRUCK_STATE))
				{
					// Reached when the goal is not 1, MaxKills is nonzero and the truck helper is
					// off; GamePreOverControl answers this state by opening its dialog.
					SingletonDontDestoryUnity<AudioManager>.Instance.PlaySound(AudioManager.SOUND_GAME_LOSE, 0.5f, 0f);
					SingletonUnity<GameInUIManager>.Instance.SetState(GameInUIManager.State.GamePreOverState);
				}
				else
				{
					// Any other loss goes straight to the final game over screen.
					SingletonDontDestoryUnity<AudioManager>.Instance.PlaySound(AudioManager.SOUND_GAME_LOSE, 0.5f, 0f);
					SingletonUnity<GameInUIManager>.Instance.SetState(GameInUIManager.State.GameOverState);
				}
				SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(FLURRY_LEVEL_EVENTS, "level_fail", LevelManager.CurrentLevelData.missionMode.ToString());
			}
			else
			{
				SingletonUnity<GameInUIManager>.Instance.SetState(GameInUIManager.State.GameOverState);
				SingletonDontDestoryUnity<AudioManager>.Instance.PlaySound(AudioManager.Const_GameWinSound, 0.5f, 0f);
				PlayerDataManager.RemoveGameFaiure();
				SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(FLURRY_LEVEL_EVENTS, "level_success", LevelManager.CurrentLevelData.missionMode.ToString());
				// Campaign, special and challenge wins record RegionName plus mode when missions
				// are ordered; otherwise the region's random mission is updated from the finished
				// level.
				if (LevelManager.CurrentLevelData.missionMode == LevelData.MissionMode.CampaignMode || LevelManager.CurrentLevelData.missionMode == LevelData.MissionMode.SpecialMode || LevelManager.CurrentLevelData.missionMode == LevelData.MissionMode.ChallengeMode)
				{
					if (PlayerDataManager.OrderedMissions)
					{
						PlayerDataManager.AddRegionLevelName(LevelManager.CurrentLevelData.RegionName + LevelManager.CurrentLevelData.missionMode);
					}
					else
					{
						LevelManager.UpdateRandomMission(PlayerDataManager.GetCurrentRegionName(), LevelManager.CurrentLevelData);
					}
				}
				else if (LevelManager.CurrentLevelData.missionMode == LevelData.MissionMode.LevelMode)
				{
					PlayerDataManager.AddRegionLevelName(LevelManager.CurrentLevelData.RegionName + LevelManager.CurrentLevelData.missionMode);
					Singleton<AchievementManager>.Instance.AddChievementRegionFinish(LevelManager.CurrentLevelData);
					// When the region has no level-mode mission left, the next region in
					// DataManager's list is set. Example: regions A, B, C with current B give
					// index 1, then 2, so C is set; with current C the index reaches 3 and nothing
					// changes; a name not in the list turns -1 into 0 and sets the first region.
					if (SingletonDontDestoryUnity<GameManger>.Instance.LevelManager.GetCurrentMissionByMode(LevelManager.CurrentLevelData.RegionName, LevelData.MissionMode.LevelMode) == null)
					{
						List<RegionData> regionDataList = DataManager.GetRegionDataList();
						string currentRegionName = PlayerDataManager.GetCurrentRegionName();
						int regionIndex = -1;
						for (int i = 0; i < regionDataList.Count; i++)
						{
							if (regionDataList[i].RegionName == currentRegionName)
							{
								regionIndex = i;
								break;
							}
						}
						regionIndex++;
						if (regionIndex < regionDataList.Count)
						{
							PlayerDataManager.SetCurrentRegionState(regionDataList[regionIndex].RegionName);
						}
					}
				}
			}
			if (Player != null)
			{
				Player.LevelEnd();
			}
		}
		// Runs even when the in-game UI does not exist.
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

	/// <summary>
	/// Regaining focus refreshes the stored no-change time.
	/// </summary>
	private void OnApplicationFocus(bool hasFocus)
	{
		if (hasFocus)
		{
			PlayerDataManager.UpdateNoChangeTime();
		}
	}

	protected override void OnDestroy()
	{
		// Unsubscribing before base.OnDestroy keeps the static event from holding this instance.
		if (Messager.LevelEnded != null)
		{
			Messager.LevelEnded -= OnLevelEnd;
		}
		if (levelManager != null)
		{
			levelManager.OnDestroy();
		}
		base.OnDestroy();
	}

	/// <summary>
	/// On Low performance the level is unloaded first and the result waits one frame, because
	/// WaitShow yields null. Otherwise the result shows at once and the unload runs 2 seconds later
	/// through Invoke. UnloadResources cancels that pending Invoke, so an earlier direct call keeps
	/// it from running twice.
	/// </summary>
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

	/// <summary>
	/// Matches productId exactly against every entry of string_46; the index of the match also
	/// selects the currency amount.
	/// </summary>
	private void onPurcaseSuccess(string productId)
	{
		FlurrySend(FLURRY_IAP_EVENTS, FLURRY_IAP_BUY_OK, productId);
		for (int i = 0; i < PlayerDataManager.string_46.Length; i++)
		{
			if (!productId.Equals(PlayerDataManager.string_46[i]))
			{
				continue;
			}
			// Every product except the two 199 currency tiers also turns on ad-free mode and hides
			// the feature view.
			if (!productId.Contains("money_199") && !productId.Contains("diamond_199"))
			{
				PlayerDataManager.SetAddFree();
				DisableFeatureView();
			}
			// Ids without money or diamond are packages: ids containing _499 get the first pack
			// name and all others the second, granted through the menu when it exists and
			// otherwise by AddBuyPackage.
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
			// Coins come from int_23 at the same index as the id, and diamonds from int_22 at i
			// minus 6, so a diamond id needs an index of at least 6 in string_46.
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

	/// <summary>
	/// productIndex picks the id from string_46; onPurcaseSuccess maps the returned id back to that
	/// index.
	/// </summary>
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
		// GetEnergyFullTimes is treated as seconds and scaled to milliseconds; zero or less
		// schedules nothing.
		long delayMillis = PlayerDataManager.GetEnergyFullTimes() * 1000L;
		if (delayMillis > 0)
		{
			SetNotification(nextNotificationId++, delayMillis, NOTIFICATION_TITLE, "Your Hunting Pass is completely full.It's time to hunt!");
		}
	}

	public void RegisterImportTimeNotification()
	{
		ImportUpdateManager.UpdateWeaponInfo info = null;
		// The AlramManagerRegister result is scaled the same way and skipped when not positive.
		long delayMillis = Singleton<ImportUpdateManager>.Instance.AlramManagerRegister(out info) * 1000L;
		if (delayMillis > 0)
		{
			SetNotification(nextNotificationId++, delayMillis, NOTIFICATION_TITLE, "Your hunting gear upgrade is finished.");
		}
	}

	/// <summary>
	/// Energy and import notifications depend on their two saved switches, while return reminders
	/// are always set for 1, 3 and 7 days. The final id count is saved last so the next Start can
	/// cancel them all.
	/// </summary>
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

	/// <summary>
	/// Targets 13:00 local time on the date days ahead. Example: at 20:30 with days 1 the target is
	/// 16.5 hours away, which is 59400 seconds or 59,400,000 ms. The seconds are truncated before
	/// the multiply, and a target already past is skipped.
	/// </summary>
	public void RegisterReturnGameNotification(int days)
	{
		DateTime now = DateTime.Now;
		DateTime day = now.AddDays(days);
		DateTime notifyTime = new DateTime(day.Year, day.Month, day.Day, 13, 0, 0);
		long delayMillis = (long)(notifyTime - DateTime.Now).TotalSeconds * 1000L;
		if (delayMillis > 0)
		{
			SetNotification(nextNotificationId++, delayMillis, NOTIFICATION_TITLE, "Come back, more quests wait you to finish!");
		}
	}

	/// <summary>
	/// Cancels ids 0 to the saved count minus one, which are exactly the ids handed out by
	/// nextNotificationId from 0.
	/// </summary>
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

	/// <summary>
	/// Charges the level's energy cost, clears UseAgainLevelName, stores the target scene and loads
	/// the Empty scene after delay. Without a MenuUIManager the delay drops to 0.001 seconds, and
	/// with one its input is disabled during the wait.
	/// </summary>
	public void SetLevel(LevelData levelData, float delay)
	{
		SingletonDontDestoryUnity<GameManger>.Instance.DisableFeatureView();
		NeedState = MenuUIManager.UIState.MainMenuState;
		LevelManager.CurrentLevelData = levelData;
		PlayerDataManager.UsePlayerEnergy(levelData.energyCost, false);
		NextSceneName = LevelManager.CurrentLevelData.ScenceName;
		PlayerDataManager.UseAgainLevelName = string.Empty;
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

	/// <summary>
	/// Unlike ExitGamein, this always moves to the next level, whatever the result.
	/// </summary>
	public void SetNext()
	{
		SingletonDontDestoryUnity<GameManger>.Instance.DisableFeatureView();
		LevelManager.CurrentLevelData = LevelManager.GetNextLevelData(LevelManager.CurrentLevelData);
		NeedState = MenuUIManager.UIState.ShowWeaponState;
		NextSceneName = "Main";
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
		// For integers the upper bound of Random.Range is exclusive, so the result is 2, 3 or 4.
		NumButton = UnityEngine.Random.Range(2, 5);
		SingletonUnity<GameInUIManager>.Instance.animal = animal;
		SingletonUnity<GameInUIManager>.Instance.SetState(GameInUIManager.State.GameAttackState);
	}

	/// <summary>
	/// Stopping by name first restarts the 1-second wait, so repeated calls lead to one asset
	/// unload after the last call.
	/// </summary>
	public void StartGc()
	{
		StopCoroutine("WaitTimeGc");
		StartCoroutine("WaitTimeGc");
	}

	/// <summary>
	/// Requires a player made by CreaterPlayer, since SetWeaponIn is called without a null check.
	/// </summary>
	public void StartLevel()
	{
		EndCaseCamera();
		SingletonUnity<GameInUIManager>.Instance.SetState(GameInUIManager.State.GamePlayState);
		LevelManager.StartLevel();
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

	/// <summary>
	/// Cancels any unload still pending from OnLevelEnd. It then destroys the animals and clears
	/// their list, ends the player, removes its weapon and destroys it, and lets the factories and
	/// pool release their objects. Unused assets are unloaded and the garbage collector run only
	/// after all of that.
	/// </summary>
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
			LevelManager.Update();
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
			// Returns 5000 minus the native value, divided by 1000, with negatives clamped to 0: a
			// value of 3200 gives 1.8 and 6000 gives 0.
			float waitSeconds = (5000f - androidJavaObject_0.Call<float>("internalGetLeftTime")) / 1000f;
			return (!(waitSeconds <= 0f)) ? waitSeconds : 0f;
		}
		return 0f;
	}

	private IEnumerator WaitTimeGc()
	{
		yield return new WaitForSeconds(1f);
		Resources.UnloadUnusedAssets();
	}
}
