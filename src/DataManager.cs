using System;
using System.Collections.Generic;

/// <summary>
/// Holds the game's data tables (levels, animals, weapons, packages, achievements, regions) read
/// from the CSV files, and answers look-ups by name.
/// </summary>
public class DataManager : SingletonDontDestoryUnity<DataManager>
{
    public void InitData()
    {
        throw new NotImplementedException();
    }

    public static List<LevelData> GetLevelDataList(string regionName, LevelData.MissionMode missionMode)
    {
        throw new NotImplementedException();
    }

    public static List<RegionData> GetRegionDataList()
    {
        throw new NotImplementedException();
    }

    public static AnimalData GetAnimData(string animalName)
    {
        throw new NotImplementedException();
    }

    public static List<RandomAnimData> GetRandomAnimDataList(string randomAnimName)
    {
        throw new NotImplementedException();
    }

    public static WeaponTableData GetWeaponTableData(string tableName)
    {
        throw new NotImplementedException();
    }

    public static WeaponAudioData GetWeaponAudioData(string audioName)
    {
        throw new NotImplementedException();
    }

    public static List<PackageData> GetPackageDataList()
    {
        throw new NotImplementedException();
    }

    public static List<AchievementData> GetAchievementList()
    {
        throw new NotImplementedException();
    }

    public static List<string> GetDynamicLoadList(string sceneLevelName)
    {
        throw new NotImplementedException();
    }
}
