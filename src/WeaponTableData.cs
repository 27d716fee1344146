/*
 * Groups weapon rows into per-weapon tables and works out a weapon's live stats from its base row
 * plus its upgrade rows. GetAllTables walks a flat row list, starts a table at each base row, and
 * files the upgrade rows that follow into that table's twelve per-part lists. It also builds name
 * lists per weapon category and per discount bucket. Each table rebuilds CurrentData on demand by
 * copying the base row and folding in, part by part, the upgrade levels that PlayerDataManager
 * reports, and it caches the result until that reported state changes. GetMaxData and
 * GetUpgradeData fold upgrades the same way into fresh copies.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;

public class WeaponTableData
{
    private const int ReservedValue = 3;

    /// <summary>
    /// One list per upgrade part: a row of data type N goes to slot N-1, and its position in the
    /// list is its level minus one, so the first row added for a part is level 1.
    /// </summary>
    public List<WeaponData>[] updateWeaponLists = new List<WeaponData>[12];

    /// <summary>
    /// Private, so tables are only made through GetAllTables; every slot gets an empty list here,
    /// so part lookups find a list rather than null.
    /// </summary>
    private WeaponTableData()
    {
        for (int i = 0; i < 12; i++)
        {
            updateWeaponLists[i] = new List<WeaponData>();
        }

        // -1 means no current data has been built yet, so the first CurrentData read rebuilds
        // unless the reported state is itself -1.
        lastWeaponState = -1;
    }

    /// <summary>
    /// The weapon state that currentData was last built for.
    /// </summary>
    private long lastWeaponState;

    /// <summary>
    /// Held by reference; the build methods here call Copy on it before folding, so their Combine
    /// writes never reach it.
    /// </summary>
    private WeaponData baseData;

    private WeaponData currentData;

    public WeaponData BaseData
    {
        get
        {
            return baseData;
        }
    }

    public WeaponData CurrentData
    {
        get
        {
            // Each read asks PlayerDataManager for the state again, so upgrades bought since the
            // last read show up without an explicit refresh.
            GetCurrentData();
            return currentData;
        }
    }

    /// <summary>
    /// 把数据加入到表中
    /// </summary>
    /// <param name="data"></param>
    public void AddUpdateWeaponData(WeaponData data)
    {
        // Rows are appended in call order, which sets their level; a type value outside 1 to 12
        // indexes outside the array and throws IndexOutOfRangeException.
        updateWeaponLists[(int)data.weaponDataType - 1].Add(data);
    }

    /// <summary>
    /// Folds one upgrade row into currentData, which GetCurrentData must already have set. Stats
    /// add up across calls, and cost is replaced, so the last upgrade applied sets it. Position and
    /// rotation are recomputed from the base row plus this one row, so they do not stack: with base
    /// onePosX 1 and upgrades of 0.2 then 0.5, the result is 1.5.
    /// </summary>
    public void Combine(WeaponData upgrade)
    {
        currentData.damage += upgrade.damage;
        currentData.minPower += upgrade.minPower;
        currentData.maxPower += upgrade.maxPower;
        currentData.Shake += upgrade.Shake;
        currentData.magazineCapacity += upgrade.magazineCapacity;
        currentData.cost = upgrade.cost;
        currentData.batteryLife += upgrade.batteryLife;
        currentData.loadSpeed += upgrade.loadSpeed;
        currentData.PutOnTime += upgrade.PutOnTime;
        currentData.shock += upgrade.shock;

        currentData.frequency += upgrade.frequency;
        currentData.Quality += upgrade.Quality;

        
        currentData.onePosX = baseData.onePosX + upgrade.onePosX;
        currentData.onePosY = baseData.onePosY + upgrade.onePosY;
        currentData.onePosZ = baseData.onePosZ + upgrade.onePosZ;

        currentData.oneEulerX = baseData.oneEulerX + upgrade.oneEulerX;
        currentData.oneEulerY = baseData.oneEulerY + upgrade.oneEulerY;
        currentData.oneEulerZ = baseData.oneEulerZ + upgrade.oneEulerZ;
        // Only zoom upgrades move the second position; other upgrades leave whatever an earlier
        // zoom upgrade set.
        if (upgrade.weaponDataType == WeaponData.WeaponDataType.ZoomUpgrade)
        {
            currentData.twoPosX = baseData.twoPosX + upgrade.twoPosX;
            currentData.twoPosY = baseData.twoPosY + upgrade.twoPosY;
            currentData.twoPosZ = baseData.twoPosZ + upgrade.twoPosZ;
        }

        // Undefine means the upgrade keeps the current sight.
        if (upgrade.sightType != Sight.SightType.Undefine)
        {
            currentData.sightType = upgrade.sightType;
        }
    }

    /// <summary>
    /// Same fold as the one-argument Combine, but into the given target, and the second position is
    /// recomputed from the base row plus this upgrade for every upgrade type.
    /// </summary>
    public void Combine(WeaponData target, WeaponData upgrade)
    {
        target.damage += upgrade.damage;
        target.minPower += upgrade.minPower;
        target.maxPower += upgrade.maxPower;
        target.Shake += upgrade.Shake;
        target.magazineCapacity += upgrade.magazineCapacity;
        target.cost = upgrade.cost;
        target.batteryLife += upgrade.batteryLife;
        target.PutOnTime += upgrade.PutOnTime;

        target.shock += upgrade.shock;
        target.frequency += upgrade.frequency;
        target.Quality += upgrade.Quality;

        target.onePosX = baseData.onePosX + upgrade.onePosX;
        target.onePosY = baseData.onePosY + upgrade.onePosY;
        target.onePosZ = baseData.onePosZ + upgrade.onePosZ;

        target.oneEulerX = baseData.oneEulerX + upgrade.oneEulerX;
        target.oneEulerY = baseData.oneEulerY + upgrade.oneEulerY;
        target.oneEulerZ = baseData.oneEulerZ + upgrade.oneEulerZ;
        target.twoPosX = baseData.twoPosX + upgrade.twoPosX;
        target.twoPosY = baseData.twoPosY + upgrade.twoPosY;
        target.twoPosZ = baseData.twoPosZ + upgrade.twoPosZ;

        if (upgrade.sightType != Sight.SightType.Undefine)
        {
            target.sightType = upgrade.sightType;
        }
    }

    /// <summary>
    /// Row order matters: each non-base row is filed into the table of the nearest base row before
    /// it. Null rows, and non-base rows that come before the first base row, are dropped. Both
    /// outputs stay null when the list has no base row. Discount checks may reset discountType and
    /// discountAmount on the passed rows themselves.
    /// </summary>
    public static Dictionary<string, WeaponTableData> GetAllTables(List<WeaponData> dataList, out Dictionary<WeaponData.WeaponType, List<string>> typeTables)
    {
        int i = 0;
        Dictionary<string, WeaponTableData> dictionary = null;
        typeTables = null;

        WeaponTableData weaponTableData = null;
        for (i = 0; i < dataList.Count; i++)
        {
            WeaponData weaponData = dataList[i];
            if (weaponData != null)
            {
                if (weaponData.weaponDataType == WeaponData.WeaponDataType.BaseData)
                {
                    if (typeTables == null)
                    {
                        typeTables = new Dictionary<WeaponData.WeaponType, List<string>>();
                    }
                    List<string> list = null;

                    WeaponData.WeaponType weaponType = weaponData.weaponType;
                    // Any type past Other is shown under Other, so discount and
                    // special enum values never become their own plain category.
                    if (weaponType > WeaponData.WeaponType.Other)
                    {
                        weaponType = WeaponData.WeaponType.Other;
                    }
                    if (typeTables.TryGetValue(weaponType, out list) == false)
                    {
                        list = new List<string>();
                        typeTables.Add(weaponType, list);
                    }
                    list.Add(weaponData.tableName);

                    // 处理折扣
                    if (weaponData.discountType > -1)
                    {
                        List<string> discount_list_all;
                        List<string> discount_list_1;
                        List<string> discount_list_2;
                        if (weaponData.discountType == (int)WeaponData.WeaponDiscountType.All)
                        {
                            // 判断限时折扣是否仍在有效期内
                            DateTime date = PlayerDataManager.GetFirstStartGameTime(weaponData.discountTime);
                            // The offer holds only while the date from GetFirstStartGameTime for
                            // discountTime has not passed and the weapon state is below 1; while
                            // it holds, the name goes into all three discount buckets. Otherwise
                            // the row loses its discount, with its amount set back to 1.
                            if (date >= DateTime.UtcNow && 
                                PlayerDataManager.GetWeaponState(weaponData.tableName) < 1)
                            {
                                WeaponData.WeaponType key_discount_1 = WeaponData.WeaponType.DisCount1;
                                if (typeTables.TryGetValue(WeaponData.WeaponType.DisCount1, out discount_list_all) == false)
                                {
                                    discount_list_all = new List<string>();
                                    typeTables.Add(key_discount_1, discount_list_all);
                                }
                                discount_list_all.Add(weaponData.tableName);

                                key_discount_1 = WeaponData.WeaponType.DisCount2;
                                if (typeTables.TryGetValue(WeaponData.WeaponType.DisCount2, out discount_list_1) == false)
                                {
                                    discount_list_1 = new List<string>();
                                    typeTables.Add(key_discount_1, discount_list_1);
                                }
                                discount_list_1.Add(weaponData.tableName);

                                key_discount_1 = WeaponData.WeaponType.DisCount3;
                                if (typeTables.TryGetValue(WeaponData.WeaponType.DisCount3, out discount_list_2) == false)
                                {
                                    discount_list_2 = new List<string>();
                                    typeTables.Add(key_discount_1, discount_list_2);
                                }
                                discount_list_2.Add(weaponData.tableName);
                            }
                            else
                            {
                                weaponData.discountType = -1;
                                weaponData.discountAmount = 1;
                            }
                        }
                        else
                        {
                            // 周折扣判断
                            if (weaponData.discountType != PlayerDataManager.GetWeeksFromFirstStartGame())
                            {
                                weaponData.discountType = -1;
                                weaponData.discountAmount = 1;
                            }

                            // The bucket is picked by offset from DisCount1: a discountType of 2
                            // that matches the week count files the name under DisCount1 + 2.
                            WeaponData.WeaponType key_discount = (WeaponData.WeaponType)((int)WeaponData.WeaponType.DisCount1 + weaponData.discountType);
                            if (typeTables.TryGetValue(key_discount, out discount_list_all) == false)
                            {
                                discount_list_all = new List<string>();
                                typeTables.Add(key_discount, discount_list_all);
                            }
                            discount_list_all.Add(weaponData.tableName);
                        }
                    }

                    if (dictionary == null)
                    {
                        dictionary = new Dictionary<string, WeaponTableData>();
                    }
                    // 基础武器处理
                    if (dictionary.ContainsKey(weaponData.tableName) == false)
                    {
                        // A repeated table name keeps the first table and leaves weaponTableData
                        // unchanged, so upgrade rows after the repeat go to the table made last.
                        weaponTableData = new WeaponTableData();
                        dictionary.Add(weaponData.tableName, weaponTableData);
                        weaponTableData.SetBaseData(weaponData);
                    }
                }
                else
                {
                    if (weaponTableData != null)
                    {
                        weaponTableData.AddUpdateWeaponData(weaponData);
                    }
                }
            }
        }
        return dictionary;
    }

    /// <summary>
    /// Rebuilds currentData only when the reported state differs from lastWeaponState. Each
    /// non-base data type maps to part index type minus one, GetUpgrade reads that part's level out
    /// of the state, and levels 1 through that level are applied in order. Levels past the end of
    /// the part's list yield null and are skipped. Example: a part at level 2 applies list entries
    /// 0 and 1.
    /// </summary>
    private void GetCurrentData()
    {
        
        long weaponState = PlayerDataManager.GetWeaponState(baseData.tableName);  
        
        if (weaponState != lastWeaponState)
        {
            currentData = baseData.Copy();
            foreach (WeaponData.WeaponDataType weaponDataType in Enum.GetValues(typeof(WeaponData.WeaponDataType)))
            {
                if (weaponDataType != WeaponData.WeaponDataType.BaseData)
                {
                    int partIndex = (int)weaponDataType - 1;
                    long partLevel = PlayerDataManager.GetUpgrade(weaponState, partIndex);
                    for (int j = 1; j < partLevel + 1; j++)
                    {
                        WeaponData updateWeaponData = GetUpdateWeaponData(partIndex, j);
                        if (updateWeaponData != null)
                        {
                            Combine(updateWeaponData);
                        }
                    }
                }
            }
            lastWeaponState = weaponState;
        }
    }

    public WeaponData GetCurrentWeaponData(int index)
    {
        return null;
    }

    /// <summary>
    /// Folds every upgrade row of every part into a copy of the base row, which gives the fully
    /// upgraded stats without reading player state or touching currentData.
    /// </summary>
    public WeaponData GetMaxData()
    {
        WeaponData weaponData = this.baseData.Copy();
        foreach (WeaponData.WeaponDataType weaponDataType in Enum.GetValues(typeof(WeaponData.WeaponDataType)))
        {
            if (weaponDataType != WeaponData.WeaponDataType.BaseData)
            {
                int partIndex = (int)weaponDataType - 1;
                int count = this.GetUpdateWeaponList(partIndex).Count;
                for (int j = 1; j < count + 1; j++)
                {
                    WeaponData updateWeaponData = this.GetUpdateWeaponData(partIndex, j);
                    if (updateWeaponData != null)
                    {
                        this.Combine(weaponData, updateWeaponData);
                    }
                }
            }
        }
        return weaponData;
    }

    /// <summary>
    /// 获取部件更新状态
    /// </summary>
    /// <param name="partIndex"></param>
    /// <returns></returns>
    public bool GetUpdatePartState(int partIndex)
    {
        // True only when the part has at least one upgrade row and its first row is flagged
        // isNeedUpdatePart; the flags on later rows are not read.
        return this.updateWeaponLists[partIndex].Count > 0 && this.updateWeaponLists[partIndex][0].isNeedUpdatePart;
    }

    /// <summary>
    /// 根据部位类型和升级等级获取升级数据
    /// </summary>
    /// <param name="partIndex"></param>
    /// <param name="level"></param>
    /// <returns></returns>
    public WeaponData GetUpdateWeaponData(int partIndex, int level)
    {
        // Levels are 1-based: level 1 returns list entry 0, and level 0 or any level past the list
        // returns null. partIndex is not checked, so a value outside 0 to 11 throws
        // IndexOutOfRangeException.
        level--;
        if (level >= 0 && level < this.updateWeaponLists[partIndex].Count)
        {
            return this.updateWeaponLists[partIndex][level];
        }
        return null;
    }

    public List<WeaponData> GetUpdateWeaponList(int partIndex)
    {
        return this.updateWeaponLists[partIndex];
    }

    /// <summary>
    /// 升级了几级
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public WeaponData GetUpgradeData(int level)
    {

        // Applies the same level to every part, capped by each part's row count: with level 3, a
        // part with two rows gets both and a part with five gets its first three.
        WeaponData weaponData = this.baseData.Copy();
        foreach (WeaponData.WeaponDataType weaponDataType in Enum.GetValues(typeof(WeaponData.WeaponDataType)))
        {
            if (weaponDataType != WeaponData.WeaponDataType.BaseData)
            {
                int partIndex = (int)weaponDataType - 1;
                int partLevel = Mathf.Min(this.GetUpdateWeaponList(partIndex).Count, level);
                for (int j = 1; j < partLevel + 1; j++)
                {
                    WeaponData updateWeaponData = this.GetUpdateWeaponData(partIndex, j);
                    if (updateWeaponData != null)
                    {
                        this.Combine(weaponData, updateWeaponData);
                    }
                }
            }
        }
        return weaponData;
    }

    /// <summary>
    /// 判断武器是否升级完毕
    /// </summary>
    /// <returns></returns>
    public bool IsUpgradeFinishData()
    {
        // A part counts as finished once its reported level reaches its row count, so a part with
        // no rows always counts; the first part still below its count returns false.
        long weaponState = PlayerDataManager.GetWeaponState(this.baseData.tableName);
        foreach (WeaponData.WeaponDataType weaponDataType in Enum.GetValues(typeof(WeaponData.WeaponDataType)))
        {
            if (weaponDataType != WeaponData.WeaponDataType.BaseData)
            {
                int partIndex = (int)weaponDataType - 1;
                long partLevel = PlayerDataManager.GetUpgrade(weaponState, partIndex);
                if (partLevel < this.GetUpdateWeaponList(partIndex).Count)
                {
                    return false;
                }
            }
        }
        return true;
    }

    public WeaponData Remove(WeaponData target, WeaponData upgrade)
    {
        // Works on currentData and returns it; cost is set to the upgrade's cost.
        currentData.damage -= upgrade.damage;
        currentData.minPower -= upgrade.minPower;
        currentData.maxPower -= upgrade.maxPower;
        currentData.Shake += upgrade.Shake;
        currentData.magazineCapacity -= upgrade.magazineCapacity;
        currentData.cost = upgrade.cost;
        currentData.batteryLife -= upgrade.batteryLife;

        return currentData;
    }

    public void SetBaseData(WeaponData data)
    {
        baseData = data;
    }
}
