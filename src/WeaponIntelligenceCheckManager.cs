using System;

/// <summary>
/// Finds the weapon or upgrade that meets a level's requirements, for the shop to show. The last
/// check's result stays in String_0 (the weapon's table name, empty when none is found), Int32_0
/// (the shop item) and Int32_1 (the upgrade point to reach).
/// </summary>
public class WeaponIntelligenceCheckManager
{
    public string String_0 { get; private set; }

    public int Int32_0 { get; private set; }

    public int Int32_1 { get; private set; }

    public bool CheckNeedChangeWeapon(LevelData levelData, WeaponTableData currentWeapon)
    {
        throw new NotImplementedException();
    }

    public void CheckNeedChangeWeaponNoUpgrade(LevelData levelData, WeaponTableData currentWeapon)
    {
        throw new NotImplementedException();
    }
}
