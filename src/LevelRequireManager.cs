/*
 * Compares the equipped weapon, truck and vision device with a level's requirements and sets one
 * bit in an int for each requirement that is not met. UpdateLevelGunState clears errorMask and
 * hasErrorInfo, then ORs in the gun bits. UpdateOtherState returns its own bit and only ever sets
 * hasErrorInfo, so it has to run after the gun check. GotoItem turns a mask into a slot from 0 to
 * 6.
 */
using System.Collections.Generic;

public class LevelRequireManager : Singleton<LevelRequireManager>
{
	public string result;
	public int errorMask;
	public bool hasErrorInfo;

	private LevelData mLevelData;

	/// <summary>
	/// Types 0, 1, 2, 3, 6, 8 and 9 map to 0, 1, 2, 4, 3, 5 and 6; any other type falls through to
	/// 0.
	/// </summary>
	public int GetUpgradeTipsIndex (int type)
	{
		int index = 0;
		switch (type)
		{
		case 0:
			index = 0;
			break;
		case 1:
			index = 1;
			break;
		case 2:
			index = 2;
			break;
		case 3:
			index = 4;
			break;
		case 6:
			index = 3;
			break;
		case 8:
			index = 5;
			break;
		case 9:
			index = 6;
			break;
		}
		return index;
	}

	/// <summary>
	/// Tests the bits in fixed priority 2, 4, 8, 16, 64, 128, 256 and returns the slot of the first
	/// one set. Bit 32 is never tested, so a mask of only 32 gives -1.
	/// </summary>
	public int GotoItem (int error)
	{
		if ((error & 2) != 0) {
			return 0;
		} else if ((error & 4) != 0) {
			return 1;
		} else if ((error & 8) != 0) {
			return 2;
		} else if ((error & 16) != 0) {
			return 3;
		} else if ((error & 64) != 0) {
			return 4;
		} else if ((error & 128) != 0) {
			return 5;
		} else if ((error & 256) != 0) {
			return 6;
		}
		return -1;
	}

	/// <summary>
	/// Uses the same bit-to-slot table, but moves the entry at index to the front so its bit is
	/// tested first; index must be 0 to 6 or the list access throws. Example: index 3 gives orders
	/// 4,1,2,3,6,7,8 and checks 3,0,1,2,4,5,6, so error 2|16 returns 3 rather than 0.
	/// </summary>
	public int GotoItem (int error, int index)
	{
		List<int> orders = new List<int> ();
		List<int> checks = new List<int> ();

		orders.Add (1);
		orders.Add (2);
		orders.Add (3);
		orders.Add (4);
		orders.Add (6);
		orders.Add (7);
		orders.Add (8);

		checks.Add (0);
		checks.Add (1);
		checks.Add (2);
		checks.Add (3);
		checks.Add (4);
		checks.Add (5);
		checks.Add (6);

		int value = orders [index];
		orders.RemoveAt (index);
		orders.Insert (0, value);


		value = checks [index];
		checks.RemoveAt (index);
		checks.Insert (0, value);

		for (int i = 0; i < orders.Count; ++i) {
			// Shift binds tighter than &, so this tests bit orders[i]; for example, order 6 tests
			// 64.
			if ((error & 1 << orders [i]) != 0) {
				return checks [i];
			}
		}
		return -1;
	}

	/// <summary>
	/// An exact match passes; AssaultRifles also accepts its Special type, Rifle accepts its
	/// Special type, and Other accepts either Special type.
	/// </summary>
	public bool isMatchingWeapon(WeaponData.WeaponType weaponType, WeaponData data)
	{
		if(weaponType != data.weaponType)
		{
			if(weaponType == WeaponData.WeaponType.AssaultRifles &&
			   data.weaponType == WeaponData.WeaponType.AssaultRifles_Special)
			{
				return true;
			}
			if(weaponType == WeaponData.WeaponType.Rifle &&
			   data.weaponType == WeaponData.WeaponType.Rifle_Special)
			{
				return true;
			}
			else if(weaponType == WeaponData.WeaponType.Other &&
			        (data.weaponType == WeaponData.WeaponType.AssaultRifles_Special ||
			         data.weaponType == WeaponData.WeaponType.Rifle_Special))
			{
				return true;
			}
			else return false;
		}
		return true;
	}
	
	public int UpdateLevelGunState (LevelData levelData)
	{
		// A null level returns 0 and leaves errorMask and hasErrorInfo as the previous call set
		// them.
		if (levelData == null) {
			return 0;
		}
		WeaponTableData tableData = DataManager.GetWeaponTableData (PlayerDataManager.GetCurrentUseWeapon ());
		mLevelData = levelData;
		errorMask = 0;
		hasErrorInfo = false;

		if (!string.IsNullOrEmpty(levelData.requireTypeOne))
		{
			WeaponData.WeaponType weaponType = WeaponData.GetWeaonType(levelData.requireTypeOne);
			// Too little damage or a type mismatch sets bit 2, and a mismatch adds bit 32.
			// Example: a required value of 50 against damage 40 of a matching type gives 2.
			if (levelData.requireTypeOneValue > tableData.CurrentData.damage ||
			    !isMatchingWeapon(weaponType, tableData.CurrentData))//与表示不符
			{
				hasErrorInfo = true;
				errorMask |= 2;
				if(!isMatchingWeapon(weaponType, tableData.CurrentData))
				{
					errorMask |= 32;
				}
			}
		}
		
		if (!string.IsNullOrEmpty(levelData.requireTypeTwo))
		{
			// Here the value is a ceiling: Shake above it sets bit 4.
			if (levelData.requireTypeTwoValue < tableData.CurrentData.Shake)//后坐力较小
			{
				errorMask |= 4;
				if(!hasErrorInfo)
				{
					hasErrorInfo = true;
				}
			}
		}

		if (!string.IsNullOrEmpty (levelData.requireTypeThird))
		{
			// The flag picks the stat being checked: magazineCapacity sets bit 64, otherwise
			// maxPower sets bit 8.
			if(levelData.isMagazineRequire)
			{
				if(levelData.requireTypeThirdValue > tableData.CurrentData.magazineCapacity)//弹容量
				{
					errorMask |= 64;
					if(!hasErrorInfo)
					{
						hasErrorInfo = true;
					}
				}
			}
			else
			{
				if(levelData.requireTypeThirdValue > tableData.CurrentData.maxPower)//子弹量
				{
					errorMask |= 8;
					if(!hasErrorInfo)
					{
						hasErrorInfo = true;
					}
				}
			}
		}

		return errorMask;
	}

	/// <summary>
	/// Only one check runs: damper, then spring, else vision device. Shock or frequency above the
	/// value gives 128 or 256, and batteryLife below it gives 16. The result is returned and never
	/// ORed into errorMask.
	/// </summary>
	public int UpdateOtherState(LevelData levelData)
	{
		int error = 0;
		if (levelData == null) {
			return 0;
		}
		WeaponData data = null;
		if(!string.IsNullOrEmpty(levelData.requireTypeFour))
		{
			if (levelData.isTruckDamperRequire)//减震器
			{
				data = DataManager.GetWeaponTableData (PlayerDataManager.GetCurrentUseTruck ()).CurrentData;
				if (levelData.requireTypeFourValue < data.shock)
				{
					error = 128;
					if(!hasErrorInfo)
					{
						hasErrorInfo = true;
					}
				}
				return error;
			}
			else if(levelData.isTruckSpringRequire)//弹簧
			{
				data = DataManager.GetWeaponTableData (PlayerDataManager.GetCurrentUseTruck ()).CurrentData;
				if (levelData.requireTypeFourValue < data.frequency)
				{
					error = 256;
					if(!hasErrorInfo)
					{
						hasErrorInfo = true;
					}
				}
				return error;
			}
			else //夜视
			{
				data = DataManager.GetWeaponTableData (PlayerDataManager.GetCurrentUseVision ()).CurrentData;
				if (levelData.requireTypeFourValue > data.batteryLife)
				{
					error = 16;
					if(!hasErrorInfo)
					{
						hasErrorInfo = true;
					}
				}
			}
		}
		return error;

	}
}
