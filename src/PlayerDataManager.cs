using System;

/// <summary>
/// The player's saved progress and settings: money, energy, items, weapons and their upgrades,
/// mission progress per region, tutorial steps, options and offer state.
/// </summary>
public static class PlayerDataManager
{
    public static int[] CoinPriceLevel;
    public static int[] DiamondPriceLevel;
    public static string[] string_46;
    public static int[] int_23;
    public static int[] int_22;
    public static string string_43;
    public static string string_44;
    public static string string_45;
    public static string string_40;
    public static int nThermal;
    public static int nStunLevel;
    public static int int_20;
    public static int int_16;
    public static bool bool_1;
    public static bool bool_6;
    public static float float_2;
    public static float float_3;
    public static float float_4;
    public static float float_5;
    public static float float_6;

    public static void Init()
    {
        throw new NotImplementedException();
    }

    public static void InitPerformanceParm()
    {
        throw new NotImplementedException();
    }

    public static void Save()
    {
        throw new NotImplementedException();
    }

    public static int GetPlayerLevel()
    {
        throw new NotImplementedException();
    }

    public static int GetPlayerLevelupReward()
    {
        throw new NotImplementedException();
    }

    public static int GetPlayerEnergy()
    {
        throw new NotImplementedException();
    }

    public static bool isFullEnergy()
    {
        throw new NotImplementedException();
    }

    public static void AddFullEnergy()
    {
        throw new NotImplementedException();
    }

    public static void UsePlayerEnergy(int energy, bool force)
    {
        throw new NotImplementedException();
    }

    public static long GetEnergyFullTimes()
    {
        throw new NotImplementedException();
    }

    public static long GetNexRecordTimeOk()
    {
        throw new NotImplementedException();
    }

    public static void AddCoinsOne(int count)
    {
        throw new NotImplementedException();
    }

    public static void AddConisTwo(int count)
    {
        throw new NotImplementedException();
    }

    public static int UseCoinsOne(int cost)
    {
        throw new NotImplementedException();
    }

    public static int UseCoinsTwo(int cost)
    {
        throw new NotImplementedException();
    }

    public static void AddDrink(int count)
    {
        throw new NotImplementedException();
    }

    public static void AddBattery(int count)
    {
        throw new NotImplementedException();
    }

    public static void AddSummoner(int count)
    {
        throw new NotImplementedException();
    }

    public static int GetCurrentDrink()
    {
        throw new NotImplementedException();
    }

    public static int GetCurrentBattery()
    {
        throw new NotImplementedException();
    }

    public static bool UseCurrentDrink()
    {
        throw new NotImplementedException();
    }

    public static bool UseCurrentBattery()
    {
        throw new NotImplementedException();
    }

    public static long GetWeaponState(string tableName)
    {
        throw new NotImplementedException();
    }

    public static void SaveWeaponState(string tableName, long state)
    {
        throw new NotImplementedException();
    }

    public static int GetUpgrade(long weaponState, int part)
    {
        throw new NotImplementedException();
    }

    public static long SetUpgrade(long weaponState, int part, int level)
    {
        throw new NotImplementedException();
    }

    public static string GetCurrentUseWeapon()
    {
        throw new NotImplementedException();
    }

    public static void SetCurrentUseWeapon(string tableName)
    {
        throw new NotImplementedException();
    }

    public static string GetCurrentUseVision()
    {
        throw new NotImplementedException();
    }

    public static string GetCurrentUseTruck()
    {
        throw new NotImplementedException();
    }

    public static string GetCurrentRegionName()
    {
        throw new NotImplementedException();
    }

    public static void SetCurrentRegionState(string regionName)
    {
        throw new NotImplementedException();
    }

    public static int GetRegionLevelProgress(string regionModeName)
    {
        throw new NotImplementedException();
    }

    public static void AddRegionLevelName(string regionModeName)
    {
        throw new NotImplementedException();
    }

    public static int GetCurrentSelectMission(string regionName)
    {
        throw new NotImplementedException();
    }

    public static void AddGameFaiure()
    {
        throw new NotImplementedException();
    }

    public static void RemoveGameFaiure()
    {
        throw new NotImplementedException();
    }

    public static bool IsUseAgain()
    {
        throw new NotImplementedException();
    }

    public static void UpdateNoChangeTime()
    {
        throw new NotImplementedException();
    }

    public static int GetGameTimes()
    {
        throw new NotImplementedException();
    }

    public static int GetGameHelper()
    {
        throw new NotImplementedException();
    }

    public static bool GetGameHelper(GameHelperManager.HelpState state)
    {
        throw new NotImplementedException();
    }

    public static void SetGameHelper(GameHelperManager.HelpState state)
    {
        throw new NotImplementedException();
    }

    public static bool GetHelpAttackState()
    {
        throw new NotImplementedException();
    }

    public static bool GetHelpUseBattery()
    {
        throw new NotImplementedException();
    }

    public static void SetHelpUseBattery()
    {
        throw new NotImplementedException();
    }

    public static bool GetHelpUseEnergy()
    {
        throw new NotImplementedException();
    }

    public static void SetHelpUseEnergy()
    {
        throw new NotImplementedException();
    }

    public static bool GetUpgradeHelpTips()
    {
        throw new NotImplementedException();
    }

    public static void SetUpgradeHelpTips()
    {
        throw new NotImplementedException();
    }

    public static bool ReadAddFree()
    {
        throw new NotImplementedException();
    }

    public static void SetAddFree()
    {
        throw new NotImplementedException();
    }

    public static bool ReadMusic()
    {
        throw new NotImplementedException();
    }

    public static void SaveMusic(bool on)
    {
        throw new NotImplementedException();
    }

    public static bool ReadSound()
    {
        throw new NotImplementedException();
    }

    public static void SaveSound(bool on)
    {
        throw new NotImplementedException();
    }

    public static bool ReadNotification(int index)
    {
        throw new NotImplementedException();
    }

    public static void SaveNotification(int index, bool on)
    {
        throw new NotImplementedException();
    }

    public static int GetRegisterLocalId()
    {
        throw new NotImplementedException();
    }

    public static void SaveRegisterLocalId(int id)
    {
        throw new NotImplementedException();
    }

    public static DateTime GetFirstStartGameTime(float days)
    {
        throw new NotImplementedException();
    }

    public static int GetWeeksFromFirstStartGame()
    {
        throw new NotImplementedException();
    }

    public static int GetSevenDayReward()
    {
        throw new NotImplementedException();
    }

    public static bool GetMoreGameTips()
    {
        throw new NotImplementedException();
    }

    public static void SetMoreGameTips()
    {
        throw new NotImplementedException();
    }

    public static bool GetSpecialOfferTips()
    {
        throw new NotImplementedException();
    }

    public static void SaveSpecialOfferTips()
    {
        throw new NotImplementedException();
    }

    public static bool NeedChangeSpecialOfferState()
    {
        throw new NotImplementedException();
    }

    public static void SaveCurrentSpecialOfferState(int week)
    {
        throw new NotImplementedException();
    }

    public static void SetShowFiveStarState(int state)
    {
        throw new NotImplementedException();
    }
}
