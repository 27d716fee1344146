using System;
using System.Collections.Generic;

/// <summary>
/// Holds the game's data tables (levels, animals, weapons, packages, achievements, regions) read
/// from the CSV files, and answers look-ups by name.
/// </summary>
public class DataManager : SingletonDontDestoryUnity<DataManager>
{
    private static Dictionary<string, List<LevelData>> levelDatas;
    private static List<RegionData> regionDatas;
    private static Dictionary<string, AnimalData> animalDatas;
    private static List<RandomAnimData> randomAnimDatas;
    private static Dictionary<string, WeaponTableData> weaponTables;
    private static Dictionary<WeaponData.WeaponType, List<string>> weaponTypeTables;
    private static List<WeaponAudioData> weaponAudioDatas;
    private static List<PackageData> packageDatas;
    private static List<AchievementData> achievementDatas;
    private static Dictionary<string, string> dynamicLoads;

    public void InitData()
    {
        // Levels are kept per region and mission mode, in table order.
        levelDatas = new Dictionary<string, List<LevelData>>();
        List<LevelData> levels = DataReader.LoadImportData<LevelData>("LevelData");
        for (int i = 0; i < levels.Count; i++)
        {
            List<LevelData> list;
            string key = levels[i].RegionName + levels[i].missionMode;
            if (!levelDatas.TryGetValue(key, out list))
            {
                list = new List<LevelData>();
                levelDatas.Add(key, list);
            }
            list.Add(levels[i]);
        }
        regionDatas = DataReader.LoadImportData<RegionData>("RegionData");
        animalDatas = new Dictionary<string, AnimalData>();
        List<AnimalData> animals = DataReader.LoadImportData<AnimalData>("AnimalData");
        for (int i = 0; i < animals.Count; i++)
        {
            animalDatas[animals[i].AnimalName] = animals[i];
        }
        randomAnimDatas = DataReader.LoadImportData<RandomAnimData>("RandomAnimData");
        weaponTables = WeaponTableData.GetAllTables(DataReader.LoadImportData<WeaponData>("WeaponData"), out weaponTypeTables);
        weaponAudioDatas = DataReader.LoadImportData<WeaponAudioData>("WeaponAudioData");
        packageDatas = DataReader.LoadImportData<PackageData>("PackageData");
        achievementDatas = DataReader.LoadImportData<AchievementData>("AchievementData");
        DataReader.LoadTable("DynamicLoad", out dynamicLoads);
    }

    /// <summary>
    /// Empty when the region has no mission of that mode.
    /// </summary>
    public static List<LevelData> GetLevelDataList(string regionName, LevelData.MissionMode missionMode)
    {
        List<LevelData> list;
        if (!levelDatas.TryGetValue(regionName + missionMode, out list))
        {
            list = new List<LevelData>();
        }
        return list;
    }

    public static List<RegionData> GetRegionDataList()
    {
        return regionDatas;
    }

    public static AnimalData GetAnimData(string animalName)
    {
        AnimalData data = null;
        if (animalName != null)
        {
            animalDatas.TryGetValue(animalName, out data);
        }
        return data;
    }

    /// <summary>
    /// The rows of one random table, or null when no row carries that name.
    /// </summary>
    public static List<RandomAnimData> GetRandomAnimDataList(string randomAnimName)
    {
        List<RandomAnimData> list = randomAnimDatas.FindAll(data => data.RandomAnimName == randomAnimName);
        if (list.Count == 0)
        {
            return null;
        }
        return list;
    }

    public static WeaponTableData GetWeaponTableData(string tableName)
    {
        WeaponTableData data = null;
        if (tableName != null)
        {
            weaponTables.TryGetValue(tableName, out data);
        }
        return data;
    }

    /// <summary>
    /// The table names of a shop class (and the discount slots), in table order; null when none.
    /// </summary>
    public static List<string> GetWeaponTypeList(WeaponData.WeaponType weaponType)
    {
        List<string> list = null;
        weaponTypeTables.TryGetValue(weaponType, out list);
        return list;
    }

    public static WeaponAudioData GetWeaponAudioData(string audioName)
    {
        return weaponAudioDatas.Find(data => data.WeaponAudioName == audioName);
    }

    public static List<PackageData> GetPackageDataList()
    {
        return packageDatas;
    }

    public static List<AchievementData> GetAchievementList()
    {
        return achievementDatas;
    }

    /// <summary>
    /// The parts a scene loads at a performance level (key: scene name and level name), from the
    /// "DynamicLoad" table where they are joined with '#'; null when none.
    /// </summary>
    public static List<string> GetDynamicLoadList(string sceneLevelName)
    {
        string parts;
        if (!dynamicLoads.TryGetValue(sceneLevelName, out parts))
        {
            return null;
        }
        return new List<string>(parts.Split('#'));
    }
}
