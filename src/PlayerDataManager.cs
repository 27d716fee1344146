using System;
using UnityEngine;

/// <summary>
/// The player's saved progress and settings: money, energy, items, weapons and their upgrades,
/// mission progress per region, tutorial steps, options and offer state.
/// </summary>
public static class PlayerDataManager
{
    /// <summary>
    /// Cash of each cash pack (product ids 0..5) and diamonds of each diamond pack (ids 6..11).
    /// </summary>
    public static int[] CoinPriceLevel = { 1000, 3000, 7000, 15000, 40000, 100000 };
    public static int[] DiamondPriceLevel = { 10, 30, 70, 150, 400, 1000 };

    /// <summary>
    /// Product ids: 0..5 cash packs, 6..11 diamond packs, 12 the Newbie Pack ("_499"), 13 the
    /// Legendary Hunter Pack.
    /// </summary>
    public static string[] string_46 = { "money_199", "money_499", "money_999", "money_1999", "money_4999", "money_9999", "diamond_199", "diamond_499", "diamond_999", "diamond_1999", "diamond_4999", "diamond_9999", "newbie_pack_499", "legendary_pack_999" };
    public static int[] int_23 = CoinPriceLevel;
    public static int[] int_22 = DiamondPriceLevel;

    /// <summary>
    /// The tutorial missions: truck, shot and thermal lessons.
    /// </summary>
    public static string TutorialTruckLevel = "Tutorial1";
    public static string TutorialShotLevel = "Tutorial2";
    public static string TutorialThermalLevel = "Tutorial3";

    /// <summary>
    /// Set when the player goes on with a failed mission; a new mission clears it.
    /// </summary>
    public static string UseAgainLevelName = string.Empty;

    /// <summary>
    /// Level-mode progress at which the thermal lesson runs and the stun grenade tip shows.
    /// </summary>
    public static int nThermal = 2;
    public static int nStunLevel = 3;

    /// <summary>
    /// Missions ended or left since the start.
    /// </summary>
    public static int EndedMissionCount;

    /// <summary>
    /// Shows the thermal goggles hint once in the shop.
    /// </summary>
    public static bool ShowThermalHint;

    /// <summary>
    /// Other missions than level mode are taken in table order instead of at random.
    /// </summary>
    public static bool OrderedMissions;

    /// <summary>
    /// Camera shake speed (x, y) and amount (x, y), and the seconds a stun lasts.
    /// </summary>
    public static float ShakeSpeedX;
    public static float ShakeSpeedY;
    public static float ShakeAmountX;
    public static float ShakeAmountY;
    public static float StunSeconds;

    private const int MaxEnergy = 5;

    /// <summary>
    /// Seconds for one energy pass to come back.
    /// </summary>
    private const int EnergySeconds = 600;

    private const string DefaultWeapon = "Rifle01";
    private const string DefaultVision = "TVG01";
    private const string DefaultTruck = "ORV01";

    public static void Init()
    {
        if (GetGameTimes() == 0)
        {
            // A new player: starting money, items and gear.
            PlayerPrefs.SetInt("CoinsOne", 1000);
            PlayerPrefs.SetInt("CoinsTwo", 20);
            PlayerPrefs.SetInt("Drink", 1);
            PlayerPrefs.SetInt("Battery", 1);
            SaveWeaponState(DefaultWeapon, 1L);
            SaveWeaponState(DefaultVision, 1L);
            SaveWeaponState(DefaultTruck, 1L);
            GetFirstStartGameTime(0f);
        }
        PlayerPrefs.SetInt("GameTimes", GetGameTimes() + 1);
    }

    public static void InitPerformanceParm()
    {
        ShakeSpeedX = 2f;
        ShakeSpeedY = 2f;
        ShakeAmountX = 1f;
        ShakeAmountY = 1f;
        StunSeconds = 5f;
    }

    public static void Save()
    {
        PlayerPrefs.Save();
    }

    public static int GetPlayerLevel()
    {
        return PlayerPrefs.GetInt("PlayerLevel", 1);
    }

    /// <summary>
    /// Cash given on reaching the current level: 100 per level.
    /// </summary>
    public static int GetPlayerLevelupReward()
    {
        return GetPlayerLevel() * 100;
    }

    /// <summary>
    /// One pass comes back every EnergySeconds after the last one came back, up to MaxEnergy.
    /// </summary>
    public static int GetPlayerEnergy()
    {
        int energy = PlayerPrefs.GetInt("Energy", MaxEnergy);
        if (energy < MaxEnergy)
        {
            DateTime recordTime = ReadTime("EnergyTime");
            int count = (int)((DateTime.UtcNow - recordTime).TotalSeconds / EnergySeconds);
            if (count > 0)
            {
                energy = Mathf.Min(MaxEnergy, energy + count);
                PlayerPrefs.SetInt("Energy", energy);
                SaveTime("EnergyTime", recordTime.AddSeconds(count * EnergySeconds));
            }
        }
        return energy;
    }

    public static bool isFullEnergy()
    {
        return GetPlayerEnergy() >= MaxEnergy;
    }

    public static void AddFullEnergy()
    {
        PlayerPrefs.SetInt("Energy", MaxEnergy);
    }

    /// <summary>
    /// Without force, nothing is spent when fewer passes are left than asked.
    /// </summary>
    public static void UsePlayerEnergy(int energy, bool force)
    {
        int current = GetPlayerEnergy();
        if (current < energy && !force)
        {
            return;
        }
        // A full set starts counting down from now.
        if (current >= MaxEnergy)
        {
            SaveTime("EnergyTime", DateTime.UtcNow);
        }
        PlayerPrefs.SetInt("Energy", Mathf.Max(0, current - energy));
    }

    /// <summary>
    /// Seconds until every pass is back; 0 when full.
    /// </summary>
    public static long GetEnergyFullTimes()
    {
        int energy = GetPlayerEnergy();
        if (energy >= MaxEnergy)
        {
            return 0L;
        }
        return (long)(ReadTime("EnergyTime").AddSeconds((MaxEnergy - energy) * EnergySeconds) - DateTime.UtcNow).TotalSeconds;
    }

    /// <summary>
    /// Ticks until the next pass comes back; 0 when full.
    /// </summary>
    public static long GetNexRecordTimeOk()
    {
        if (GetPlayerEnergy() >= MaxEnergy)
        {
            return 0L;
        }
        return (ReadTime("EnergyTime").AddSeconds(EnergySeconds) - DateTime.UtcNow).Ticks;
    }

    public static int GetCoinsOne()
    {
        return PlayerPrefs.GetInt("CoinsOne", 0);
    }

    public static int GetCoinsTwo()
    {
        return PlayerPrefs.GetInt("CoinsTwo", 0);
    }

    public static void AddCoinsOne(int count)
    {
        PlayerPrefs.SetInt("CoinsOne", GetCoinsOne() + count);
    }

    public static void AddConisTwo(int count)
    {
        PlayerPrefs.SetInt("CoinsTwo", GetCoinsTwo() + count);
    }

    /// <summary>
    /// Returns the cash left after paying; a negative result is the shortfall, and then nothing is
    /// paid. Example: 300 held, 500 cost gives -200.
    /// </summary>
    public static int UseCoinsOne(int cost)
    {
        int left = GetCoinsOne() - cost;
        if (left >= 0)
        {
            PlayerPrefs.SetInt("CoinsOne", left);
        }
        return left;
    }

    /// <summary>
    /// As UseCoinsOne, for diamonds.
    /// </summary>
    public static int UseCoinsTwo(int cost)
    {
        int left = GetCoinsTwo() - cost;
        if (left >= 0)
        {
            PlayerPrefs.SetInt("CoinsTwo", left);
        }
        return left;
    }

    public static void AddDrink(int count)
    {
        PlayerPrefs.SetInt("Drink", GetCurrentDrink() + count);
    }

    public static void AddBattery(int count)
    {
        PlayerPrefs.SetInt("Battery", GetCurrentBattery() + count);
    }

    public static void AddSummoner(int count)
    {
        PlayerPrefs.SetInt("Summoner", PlayerPrefs.GetInt("Summoner", 0) + count);
    }

    public static int GetCurrentDrink()
    {
        return PlayerPrefs.GetInt("Drink", 0);
    }

    public static int GetCurrentBattery()
    {
        return PlayerPrefs.GetInt("Battery", 0);
    }

    public static bool UseCurrentDrink()
    {
        if (GetCurrentDrink() <= 0)
        {
            return false;
        }
        PlayerPrefs.SetInt("Drink", GetCurrentDrink() - 1);
        return true;
    }

    public static bool UseCurrentBattery()
    {
        if (GetCurrentBattery() <= 0)
        {
            return false;
        }
        PlayerPrefs.SetInt("Battery", GetCurrentBattery() - 1);
        return true;
    }

    /// <summary>
    /// 0 for a weapon not owned. An owned weapon keeps 1 in its lowest three bits and the level of
    /// each part in the three bits after: part p at bit (p + 1) * 3.
    /// </summary>
    public static long GetWeaponState(string tableName)
    {
        return long.Parse(PlayerPrefs.GetString("Weapon_" + tableName, "0"));
    }

    public static void SaveWeaponState(string tableName, long state)
    {
        PlayerPrefs.SetString("Weapon_" + tableName, state.ToString());
    }

    /// <summary>
    /// Example: GetUpgrade(17, 0) = (17 >> 3) &amp; 7 = 2.
    /// </summary>
    public static int GetUpgrade(long weaponState, int part)
    {
        return (int)((weaponState >> ((part + 1) * 3)) & 7L);
    }

    /// <summary>
    /// Example: SetUpgrade(1, 0, 2) = 17.
    /// </summary>
    public static long SetUpgrade(long weaponState, int part, int level)
    {
        int shift = (part + 1) * 3;
        return (weaponState & ~(7L << shift)) | ((long)level << shift);
    }

    public static string GetCurrentUseWeapon()
    {
        return PlayerPrefs.GetString("CurrentWeapon", DefaultWeapon);
    }

    /// <summary>
    /// Goggles (TVG) and trucks (ORV) are kept apart from the weapon in hand.
    /// </summary>
    public static void SetCurrentUseWeapon(string tableName)
    {
        WeaponData.WeaponType weaponType = DataManager.GetWeaponTableData(tableName).BaseData.weaponType;
        if (weaponType == WeaponData.WeaponType.TVG)
        {
            PlayerPrefs.SetString("CurrentVision", tableName);
        }
        else if (weaponType == WeaponData.WeaponType.ORV)
        {
            PlayerPrefs.SetString("CurrentTruck", tableName);
        }
        else
        {
            PlayerPrefs.SetString("CurrentWeapon", tableName);
        }
    }

    public static string GetCurrentUseVision()
    {
        return PlayerPrefs.GetString("CurrentVision", DefaultVision);
    }

    public static string GetCurrentUseTruck()
    {
        return PlayerPrefs.GetString("CurrentTruck", DefaultTruck);
    }

    /// <summary>
    /// The region the player hunts in; the first region of the table at the start.
    /// </summary>
    public static string GetCurrentRegionName()
    {
        return PlayerPrefs.GetString("CurrentRegion", DataManager.GetRegionDataList()[0].RegionName);
    }

    public static void SetCurrentRegionState(string regionName)
    {
        PlayerPrefs.SetString("CurrentRegion", regionName);
    }

    /// <summary>
    /// Missions won in a region and mode (key: region name and mode name).
    /// </summary>
    public static int GetRegionLevelProgress(string regionModeName)
    {
        return PlayerPrefs.GetInt("Progress_" + regionModeName, 0);
    }

    /// <summary>
    /// Counts a won mission. A won level-mode mission also raises the player level, which pays its
    /// level-up reward in cash.
    /// </summary>
    public static void AddRegionLevelName(string regionModeName)
    {
        PlayerPrefs.SetInt("Progress_" + regionModeName, GetRegionLevelProgress(regionModeName) + 1);
        if (regionModeName.EndsWith(LevelData.MissionMode.LevelMode.ToString()))
        {
            PlayerPrefs.SetInt("PlayerLevel", GetPlayerLevel() + 1);
            AddCoinsOne(GetPlayerLevelupReward());
        }
    }

    public static int GetCurrentSelectMission(string regionName)
    {
        return PlayerPrefs.GetInt("SelectMission_" + regionName, 0);
    }

    public static void AddGameFaiure()
    {
        PlayerPrefs.SetInt("GameFailure", PlayerPrefs.GetInt("GameFailure", 0) + 1);
    }

    public static void RemoveGameFaiure()
    {
        PlayerPrefs.SetInt("GameFailure", 0);
    }

    public static bool IsUseAgain()
    {
        return !string.IsNullOrEmpty(UseAgainLevelName);
    }

    /// <summary>
    /// A clock set back before the last energy record starts the energy count again from now.
    /// </summary>
    public static void UpdateNoChangeTime()
    {
        if (ReadTime("EnergyTime") > DateTime.UtcNow)
        {
            SaveTime("EnergyTime", DateTime.UtcNow);
        }
    }

    /// <summary>
    /// Number of starts, this one included.
    /// </summary>
    public static int GetGameTimes()
    {
        return PlayerPrefs.GetInt("GameTimes", 0);
    }

    /// <summary>
    /// The tutorial step (GameHelperManager.HelpState; 3 when all are done). The first level-mode
    /// missions of the first region are the truck, shot and thermal lessons, so the step follows
    /// their progress; SetGameHelper moves it past a lesson.
    /// </summary>
    public static int GetGameHelper()
    {
        int progress = GetRegionLevelProgress(DataManager.GetRegionDataList()[0].RegionName + LevelData.MissionMode.LevelMode);
        return Mathf.Max(PlayerPrefs.GetInt("GameHelper", 0), Mathf.Min(progress, (int)GameHelperManager.HelpState.THERMAL_STATE));
    }

    /// <summary>
    /// True while that lesson is the one to do.
    /// </summary>
    public static bool GetGameHelper(GameHelperManager.HelpState state)
    {
        return GetGameHelper() == (int)state;
    }

    public static void SetGameHelper(GameHelperManager.HelpState state)
    {
        PlayerPrefs.SetInt("GameHelper", (int)state + 1);
    }

    /// <summary>
    /// True until the tip is saved as shown; likewise the tips below.
    /// </summary>
    public static bool GetHelpAttackState()
    {
        return PlayerPrefs.GetInt("HelpAttack", 1) == 1;
    }

    public static void SetHelpAttackState()
    {
        PlayerPrefs.SetInt("HelpAttack", 0);
    }

    public static bool GetHelpUseBattery()
    {
        return PlayerPrefs.GetInt("HelpUseBattery", 1) == 1;
    }

    public static void SetHelpUseBattery()
    {
        PlayerPrefs.SetInt("HelpUseBattery", 0);
    }

    public static bool GetHelpUseEnergy()
    {
        return PlayerPrefs.GetInt("HelpUseEnergy", 1) == 1;
    }

    public static void SetHelpUseEnergy()
    {
        PlayerPrefs.SetInt("HelpUseEnergy", 0);
    }

    public static bool GetUpgradeHelpTips()
    {
        return PlayerPrefs.GetInt("UpgradeHelpTips", 1) == 1;
    }

    public static void SetUpgradeHelpTips()
    {
        PlayerPrefs.SetInt("UpgradeHelpTips", 0);
    }

    public static bool ReadAddFree()
    {
        return PlayerPrefs.GetInt("AddFree", 0) == 1;
    }

    public static void SetAddFree()
    {
        PlayerPrefs.SetInt("AddFree", 1);
    }

    public static bool ReadMusic()
    {
        return PlayerPrefs.GetInt("Music", 1) == 1;
    }

    public static void SaveMusic(bool on)
    {
        PlayerPrefs.SetInt("Music", on ? 1 : 0);
    }

    public static bool ReadSound()
    {
        return PlayerPrefs.GetInt("Sound", 1) == 1;
    }

    public static void SaveSound(bool on)
    {
        PlayerPrefs.SetInt("Sound", on ? 1 : 0);
    }

    /// <summary>
    /// 0: energy full, 1: upgrade finished.
    /// </summary>
    public static bool ReadNotification(int index)
    {
        return PlayerPrefs.GetInt("Notification" + index, 1) == 1;
    }

    public static void SaveNotification(int index, bool on)
    {
        PlayerPrefs.SetInt("Notification" + index, on ? 1 : 0);
    }

    /// <summary>
    /// Number of notification ids registered at the last quit.
    /// </summary>
    public static int GetRegisterLocalId()
    {
        return PlayerPrefs.GetInt("RegisterLocalId", 0);
    }

    public static void SaveRegisterLocalId(int id)
    {
        PlayerPrefs.SetInt("RegisterLocalId", id);
    }

    /// <summary>
    /// The first start (UTC) plus the given days; offers and discounts run out at it.
    /// </summary>
    public static DateTime GetFirstStartGameTime(float days)
    {
        if (!PlayerPrefs.HasKey("FirstStartTime"))
        {
            SaveTime("FirstStartTime", DateTime.UtcNow);
        }
        return ReadTime("FirstStartTime").AddDays(days);
    }

    /// <summary>
    /// Whole weeks since the first start, counted 0, 1, 2 and round again: the three weekly
    /// discount slots (WeaponType DisCount1..3).
    /// </summary>
    public static int GetWeeksFromFirstStartGame()
    {
        return (DateTime.UtcNow - GetFirstStartGameTime(0f)).Days / 7 % 3;
    }

    /// <summary>
    /// The day (0..6) of the seven-day bonus due today by the server's clock, saved as taken: one
    /// more than the last one if that was yesterday, else 0. -1 when today's is taken, -2 when no
    /// server time can be had.
    /// </summary>
    public static int GetSevenDayReward()
    {
        long serverTime = SingletonDontDestoryUnity<GameManger>.Instance.GetServerTime();
        if (serverTime <= 0)
        {
            return -2;
        }
        DateTime today = DateTimeOffset.FromUnixTimeMilliseconds(serverTime).UtcDateTime.Date;
        DateTime lastDay = PlayerPrefs.HasKey("SevenDayTime") ? ReadTime("SevenDayTime") : DateTime.MinValue;
        if (lastDay == today)
        {
            return -1;
        }
        int day = 0;
        if (lastDay == today.AddDays(-1))
        {
            day = (PlayerPrefs.GetInt("SevenDay", 0) + 1) % 7;
        }
        PlayerPrefs.SetInt("SevenDay", day);
        SaveTime("SevenDayTime", today);
        return day;
    }

    public static bool GetMoreGameTips()
    {
        return PlayerPrefs.GetInt("MoreGameTips", 1) == 1;
    }

    public static void SetMoreGameTips()
    {
        PlayerPrefs.SetInt("MoreGameTips", 0);
    }

    public static bool GetSpecialOfferTips()
    {
        return PlayerPrefs.GetInt("SpecialOfferTips", 1) == 1;
    }

    public static void SaveSpecialOfferTips()
    {
        PlayerPrefs.SetInt("SpecialOfferTips", 0);
    }

    /// <summary>
    /// True while this week's weapon offer has not been looked at.
    /// </summary>
    public static bool NeedChangeSpecialOfferState()
    {
        return PlayerPrefs.GetInt("SpecialOfferState", -1) != GetWeeksFromFirstStartGame();
    }

    public static void SaveCurrentSpecialOfferState(int week)
    {
        PlayerPrefs.SetInt("SpecialOfferState", week);
    }

    /// <summary>
    /// 0 until the player rates the game (UIFiveStarDialog.ClickoK saves 1).
    /// </summary>
    public static int GetShowFiveStarState()
    {
        return PlayerPrefs.GetInt("FiveStarState", 0);
    }

    public static void SetShowFiveStarState(int state)
    {
        PlayerPrefs.SetInt("FiveStarState", state);
    }

    private static DateTime ReadTime(string key)
    {
        return new DateTime(long.Parse(PlayerPrefs.GetString(key, DateTime.UtcNow.Ticks.ToString())), DateTimeKind.Utc);
    }

    private static void SaveTime(string key, DateTime time)
    {
        PlayerPrefs.SetString(key, time.Ticks.ToString());
    }
}
