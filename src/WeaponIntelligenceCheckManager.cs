using System;
using System.Collections.Generic;

/// <summary>
/// Finds the weapon or upgrade that meets a level's requirements, for the shop to show. The last
/// check's result stays in TableName (the weapon's table name, empty when none is found), ShopClass
/// (the shop class, a WeaponType as UIShopMenu opens it) and ShopIndex (the weapon's place in that
/// class).
/// </summary>
public class WeaponIntelligenceCheckManager
{
    public string TableName { get; private set; }

    public int ShopClass { get; private set; }

    public int ShopIndex { get; private set; }

    /// <summary>
    /// True when no upgrade of the current weapon meets the level; the shop then points at the
    /// first weapon of the required type that meets it fully upgraded.
    /// </summary>
    public bool CheckNeedChangeWeapon(LevelData levelData, WeaponTableData currentWeapon)
    {
        this.TableName = string.Empty;
        if (this.IsEnough(levelData, currentWeapon.GetMaxData()))
        {
            return false;
        }
        this.PointShop(levelData, true);
        return true;
    }

    /// <summary>
    /// TableName gets the owned weapon that meets the level as it is now, the most damaging one, and
    /// the shop points at it. Without one, the shop points at the first weapon that meets it
    /// without upgrades.
    /// </summary>
    public void CheckNeedChangeWeaponNoUpgrade(LevelData levelData, WeaponTableData currentWeapon)
    {
        this.TableName = string.Empty;
        float damage = -1f;
        List<string> weapons = this.GetMatchingWeapons(levelData);
        for (int i = 0; i < weapons.Count; i++)
        {
            WeaponData weaponData = DataManager.GetWeaponTableData(weapons[i]).CurrentData;
            if (PlayerDataManager.GetWeaponState(weapons[i]) > 0 && this.IsEnough(levelData, weaponData) && weaponData.damage > damage)
            {
                damage = weaponData.damage;
                this.TableName = weapons[i];
            }
        }
        if (string.IsNullOrEmpty(this.TableName))
        {
            this.PointShop(levelData, false);
        }
        else
        {
            this.PointShop(this.TableName);
        }
    }

    /// <summary>
    /// The weapon's type must match the level's and its damage reach the level's.
    /// </summary>
    private bool IsEnough(LevelData levelData, WeaponData weaponData)
    {
        WeaponData.WeaponType weaponType = WeaponData.GetWeaonType(levelData.requireTypeOne);
        return Singleton<LevelRequireManager>.Instance.isMatchingWeapon(weaponType, weaponData) && weaponData.damage >= levelData.requireTypeOneValue;
    }

    /// <summary>
    /// The weapons of the level's type, in shop order: class by class, in table order.
    /// </summary>
    private List<string> GetMatchingWeapons(LevelData levelData)
    {
        List<string> weapons = new List<string>();
        WeaponData.WeaponType weaponType = WeaponData.GetWeaonType(levelData.requireTypeOne);
        for (WeaponData.WeaponType shopClass = WeaponData.WeaponType.Rifle; shopClass <= WeaponData.WeaponType.Other; shopClass++)
        {
            List<string> list = DataManager.GetWeaponTypeList(shopClass);
            for (int i = 0; list != null && i < list.Count; i++)
            {
                if (Singleton<LevelRequireManager>.Instance.isMatchingWeapon(weaponType, DataManager.GetWeaponTableData(list[i]).BaseData))
                {
                    weapons.Add(list[i]);
                }
            }
        }
        return weapons;
    }

    /// <summary>
    /// Points the shop at the first weapon that meets the level, fully upgraded or as bought;
    /// at the first of the type when none does.
    /// </summary>
    private void PointShop(LevelData levelData, bool upgraded)
    {
        List<string> weapons = this.GetMatchingWeapons(levelData);
        if (weapons.Count == 0)
        {
            return;
        }
        string found = weapons[0];
        for (int i = 0; i < weapons.Count; i++)
        {
            WeaponTableData tableData = DataManager.GetWeaponTableData(weapons[i]);
            if (this.IsEnough(levelData, upgraded ? tableData.GetMaxData() : tableData.BaseData))
            {
                found = weapons[i];
                break;
            }
        }
        this.PointShop(found);
    }

    /// <summary>
    /// Points the shop at that weapon: its class and its place in the class.
    /// </summary>
    private void PointShop(string weapon)
    {
        WeaponData.WeaponType shopClass = WeaponData.GetType(DataManager.GetWeaponTableData(weapon).BaseData.weaponType);
        this.ShopClass = (int)shopClass;
        this.ShopIndex = DataManager.GetWeaponTypeList(shopClass).IndexOf(weapon);
    }
}
