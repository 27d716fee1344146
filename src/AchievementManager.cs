/*
 * Tracks progress for each achievement in PlayerPrefs and turns it into reached tiers, claim
 * states and reward lookups. Game events call the Add methods, which scan DataManager's
 * achievement list and bump each matching entry through SaveAchievementCount. An entry that now
 * has a reached tier above its claimed tier is either queued in gettingList for a later
 * showAchievement call, or toasted at once through showAchievementTips. Each achievement uses
 * three keys: its name holds the count, name plus "_grade" the claimed tier, and name plus "_tips"
 * the last toasted tier. InitAchievement loads these into every entry by adding zero.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

//成就系统数据管理模块
public class AchievementManager : Singleton<AchievementManager>
{
	/// <summary>
	/// Makes InitAchievement's loading pass run only once per manager instance.
	/// </summary>
	private bool isInit;
	/// <summary>
	/// GetAchievementState derives these values by comparing the claimed tier getGrade with the
	/// reached tier currentGrade.
	/// </summary>
	public enum AchievementState
    {
        //成就没有完成，可以获得
        GET,
        //已完成
        FINISH,
        //等待获取
        WAIT_GET
    }
	
	/// <summary>
	/// Created on first add and cleared by showAchievement. An achievement can appear more than
	/// once if it qualifies again before the list is cleared.
	/// </summary>
	private List<AchievementData> gettingList;
	//关于游戏成就系统中的保存等级数，达到的等级，显示的数据的记录
	private string achievementPlayerPrefsGradeTag = "_grade";
	/// <summary>
	/// Suffix for the key that stores the highest tier already toasted, so that each tier is
	/// announced only once.
	/// </summary>
	private string achievementPlayerPrefsTipsTag = "_tips";
	
	//达到某种条件添加对应成就
	public void AddAchievement(AnimalData animalData, LevelData levelData, WeaponData weaponData, string organName)
	{
		// SaveAchievementCount updates the fields of these entries, so their count and tier values
		// reflect the stored progress after each call.
		List<AchievementData> dataList = DataManager.GetAchievementList();
		// Each entry has a single achievementType, so at most one of the five checks below can
		// match it on any call.
		for (int i = 0; i < dataList.Count; i++)
        {
            // SaveAchievementCount sits last in each condition, so the count only grows when type
            // and requirement match. An empty organName means a kill. A non-empty one is an organ
            // hit, which counts only for ANIMAL_ORGAN_COUNT.
            if ((dataList[i].achievementType == AchievementData.AchievementType.ANIMAL) && (animalData.AnimalName.Contains(dataList[i].achievementRequire1))
				 && string.IsNullOrEmpty(organName) && SaveAchievementCount(dataList[i], 1))
            {
                if (gettingList == null)
                    gettingList = new List<AchievementData>();
                gettingList.Add(dataList[i]);
            }
            // The requirement must be non-empty and contained in the scene name. Unlike the ANIMAL
            // check, an empty requirement never matches here.
            if (((dataList[i].achievementType == AchievementData.AchievementType.ANIMAL_ENVIRONMENT_COUNT) && (string.IsNullOrEmpty(organName)
				&& (!string.IsNullOrEmpty(dataList[i].achievementRequire1) && levelData.ScenceName.Contains(dataList[i].achievementRequire1))
				&& SaveAchievementCount(dataList[i], 1))))
            {
                if (gettingList == null)
                    gettingList = new List<AchievementData>();
                gettingList.Add(dataList[i]);
            }
            // The requirement is compared with the enum name of the weapon type, for example
            // "Pistol".
            if ((dataList[i].achievementType == AchievementData.AchievementType.ANIMAL_WEAPON_COUNT) && (string.IsNullOrEmpty(organName)
				&& (dataList[i].achievementRequire1 == weaponData.weaponType.ToString()) && SaveAchievementCount(dataList[i], 1)))
            {
                if (gettingList == null)
                    gettingList = new List<AchievementData>();
                gettingList.Add(dataList[i]);
            }
			// Both the weapon requirement and a BIRD animal type must hold before the count is
			// bumped.
			if ((dataList[i].achievementType == AchievementData.AchievementType.ANIMAL_WEAPON_BIRD) && (string.IsNullOrEmpty(organName)
				&& (dataList[i].achievementRequire1 == weaponData.weaponType.ToString()) && (animalData.animalType == AnimalType.BIRD) && SaveAchievementCount(dataList[i], 1)))
            {
                if (gettingList == null)
                    gettingList = new List<AchievementData>();
                gettingList.Add(dataList[i]);
            }
			// The organ hit counts only when organName equals the requirement exactly.
			if ((dataList[i].achievementType == AchievementData.AchievementType.ANIMAL_ORGAN_COUNT) && (!string.IsNullOrEmpty(organName)
                && (dataList[i].achievementRequire1 == organName) && SaveAchievementCount(dataList[i], 1)))
            {
                if (gettingList == null)
                    gettingList = new List<AchievementData>();
                gettingList.Add(dataList[i]);
            }
		}
	}
	
	/// <summary>
	/// Purchase achievements are toasted immediately and not queued. WEAPON_OWN_COUNT counts every
	/// purchase, whatever the weapon.
	/// </summary>
	public void AddAchievementBuyWeapon(WeaponTableData weaponTableData)
    {
        List<AchievementData> dataList = DataManager.GetAchievementList();
        for (int i = 0; i < dataList.Count; i++)
        {
            if ((dataList[i].achievementType == AchievementData.AchievementType.WEAPON_OWN_COUNT) && SaveAchievementCount(dataList[i], 1))
            {
                showAchievementTips(dataList[i]);
            }

            // Counts weapon types at or after Pistol in enum order, so reordering WeaponType
            // changes which purchases count.
            if ((dataList[i].achievementType == AchievementData.AchievementType.WEAPON_BUY_SPEC) && (weaponTableData.BaseData.weaponType >= WeaponData.WeaponType.Pistol)
                && SaveAchievementCount(dataList[i], 1))
            {
                showAchievementTips(dataList[i]);
            }
        }
    }
	
	/// <summary>
	/// Every upgrade counts toward WEAPON_UPGRADE_COUNT. WEAPON_UPGRADE_FINISH_COUNT counts only
	/// when IsUpgradeFinishData returns true.
	/// </summary>
	public void AddAchievementUpgradeWeapon(WeaponTableData weaponTableData)
    {
        List<AchievementData> dataList = DataManager.GetAchievementList();
        for (int i = 0; i < dataList.Count; i++)
        {
            if ((dataList[i].achievementType == AchievementData.AchievementType.WEAPON_UPGRADE_COUNT) && SaveAchievementCount(dataList[i], 1))
            {
                showAchievementTips(dataList[i]);
            }

            if ((dataList[i].achievementType == AchievementData.AchievementType.WEAPON_UPGRADE_FINISH_COUNT) && weaponTableData.IsUpgradeFinishData() 
                && SaveAchievementCount(dataList[i], 1))
            {
                showAchievementTips(dataList[i]);
            }
        }
    }
	
	/// <summary>
	/// The containment runs the other way from the level checks: the requirement string must
	/// contain the region name, so one requirement string can cover several regions.
	/// </summary>
	public void AddChievementRegionFinish(LevelData levelData)
    {
        List<AchievementData> dataList = DataManager.GetAchievementList();
        for (int i = 0; i < dataList.Count; i++)
        {
            if ((dataList[i].achievementType == AchievementData.AchievementType.REGION_FINISH) && dataList[i].achievementRequire1.Contains(levelData.RegionName)
                && SaveAchievementCount(dataList[i], 1))
            {
                showAchievementTips(dataList[i]);
            }
        }
    }
	
	/// <summary>
	/// This method and the two item methods below queue their achievements in gettingList and leave
	/// the toast to showAchievement.
	/// </summary>
	public void AddAchievementSummoner()
    {
        List<AchievementData> dataList = DataManager.GetAchievementList();
        for (int i = 0; i < dataList.Count; i++)
        {
            if ((dataList[i].achievementType == AchievementData.AchievementType.ITEM_SUMMONER) && SaveAchievementCount(dataList[i], 1))
            {
                if (gettingList == null)
                    gettingList = new List<AchievementData>();
                gettingList.Add(dataList[i]);
            }
        }
    }
	
	public void AddAchievementBattery()
    {
        List<AchievementData> dataList = DataManager.GetAchievementList();
        for (int i = 0; i < dataList.Count; i++)
        {
            if ((dataList[i].achievementType == AchievementData.AchievementType.ITEM_BATTERY) && SaveAchievementCount(dataList[i], 1))
            {
                if (gettingList == null)
                    gettingList = new List<AchievementData>();
                gettingList.Add(dataList[i]);
            }
        }
    }
	
	public void AddAchievementDrink()
    {
        List<AchievementData> dataList = DataManager.GetAchievementList();
        for (int i = 0; i < dataList.Count; i++)
        {
            if ((dataList[i].achievementType == AchievementData.AchievementType.ITEM_DRINK) && SaveAchievementCount(dataList[i], 1))
            {
                if (gettingList == null)
                    gettingList = new List<AchievementData>();
                gettingList.Add(dataList[i]);
            }
        }
    }
	
    /// <summary>
    /// Does nothing while the top menu is missing or inactive, and the queue is kept until a later
    /// call finds it active.
    /// </summary>
    public void showAchievement()
    {
        if (SingletonUnity<UITopMenu>.Exists && SingletonUnity<UITopMenu>.Instance.gameObject.active)
        {
            List<AchievementData> gettingAchievementData = GetGetingAchievementList();
            int tipIndex = -1;
            if (gettingAchievementData != null)
            {
                // Every queued entry is marked as tipped at its current tier, but only the last
                // one with isTips and a tier not tipped before is toasted.
                for (int i = 0; i < gettingAchievementData.Count; i++)
                {
                    if (gettingAchievementData[i].isTips && gettingAchievementData[i].currentTipsIndex < gettingAchievementData[i].currentGrade)
                    {
                        tipIndex = i;
                    }
                    gettingAchievementData[i].currentTipsIndex = gettingAchievementData[i].currentGrade;
                    PlayerPrefs.SetInt(gettingAchievementData[i].achievementName + achievementPlayerPrefsTipsTag, gettingAchievementData[i].currentTipsIndex);
                }
                if (tipIndex > -1)
                {
                    SingletonUnity<UITopMenu>.Instance.Toast(gettingAchievementData[tipIndex], 2f);
                }
                // The queue is emptied even when no toast was shown. Progress is already stored,
                // so only the pending announcements are dropped.
                ClearGetingAchievementList();
            }
        }
    }
	
    /// <summary>
    /// Used by the weapon and region paths, which toast at once instead of queuing.
    /// </summary>
    private void showAchievementTips(AchievementData achievementData)
    {
        // When this check fails, the tips index is neither set nor saved. A tier already tipped is
        // not tipped again.
        if (SingletonUnity<UITopMenu>.Exists && SingletonUnity<UITopMenu>.Instance.gameObject.active && achievementData.isTips
            && achievementData.currentTipsIndex < achievementData.currentGrade)
        {
            SingletonUnity<UITopMenu>.Instance.Toast(achievementData, 2f);
            achievementData.currentTipsIndex = achievementData.currentGrade;
            PlayerPrefs.SetInt(achievementData.achievementName + achievementPlayerPrefsTipsTag, achievementData.currentTipsIndex);
        }
    }
	
	//保存成就阶段
	public bool SaveAchievementCount(AchievementData achievementData, int addCount)
    {
        // The count is capped at gradeThirdValue. With 9 stored, addCount 1 and a cap of 10, the
        // result is 10, and later calls stay at 10.
        int count = PlayerPrefs.GetInt(achievementData.achievementName, 0) + addCount;
        if (count > achievementData.gradeThirdValue)
        {
            count = achievementData.gradeThirdValue;
        }
        PlayerPrefs.SetInt(achievementData.achievementName, count);
        achievementData.count = count;
        // Stored values are re-read on every call. -1 means no tier has been claimed or toasted
        // yet.
        achievementData.getGrade = PlayerPrefs.GetInt(achievementData.achievementName + achievementPlayerPrefsGradeTag, -1);
        achievementData.currentTipsIndex = PlayerPrefs.GetInt(achievementData.achievementName + achievementPlayerPrefsTipsTag, -1);
        achievementData.currentGrade = -1;
        // Scans from the highest tier down, so currentGrade becomes the highest i with
        // GradeValue[i] <= count, or -1. Example: with GradeValue {5,20,50} and count 25,
        // currentGrade is 1.
        for (int i = achievementData.achievementGradeCount - 1; i > -1; i--)
        {
            if (count >= achievementData.GradeValue[i])
            {
                achievementData.currentGrade = i;
                break;
            }
        }
        // Returns true whenever a reached tier is still unclaimed, not only when a tier is first
        // crossed. Each further bump before claiming therefore returns true again, queues the
        // entry again and sends the event again.
        if (achievementData.getGrade < achievementData.currentGrade)
        {
            SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(GameManger.FLURRY_ACHIEVEMENT_EVENT, achievementData.achievementName, achievementData.currentGrade.ToString());
            return true;
        }
        return false;
    }
	
	//得到成就阶段
	public int GetAchievement(AchievementData achievementData)
    {
        // Reports whichever is higher, the reached tier or the claimed tier.
        return Mathf.Max(achievementData.currentGrade, achievementData.getGrade);
    }
	
    //得到成就奖励
    public int GetAchievementReward(AchievementData achievementData)
    {
        // The reward is looked up for the next tier. getGrade advances only when that reward is
        // positive, but it is written back to PlayerPrefs either way.
        int reward = GetReward(achievementData);
        if (reward > 0)
        {
            achievementData.getGrade++;
        }
        PlayerPrefs.SetInt(achievementData.achievementName + achievementPlayerPrefsGradeTag, achievementData.getGrade);
        return reward;
    }
	
	//得到玩得成就，未领取的
	public int GetAchievementState()
    {
        // Counts every entry whose state is WAIT_GET, that is, one with a reached tier not yet
        // claimed.
        int count = 0;
        List<AchievementData> dataList = DataManager.GetAchievementList();
        for (int i = 0; i < dataList.Count; i++)
        {
            if (GetAchievementState(dataList[i]) == AchievementState.WAIT_GET)
            {
                count++;
            }
        }
        return count;
    }
	
	public AchievementState GetAchievementState(AchievementData achievementData)
    {
        // WAIT_GET is checked before FINISH. With 3 tiers, getGrade 1 and currentGrade 2 give
        // WAIT_GET, while getGrade 2 gives FINISH.
        if (achievementData.getGrade < achievementData.currentGrade)
        {
            return AchievementState.WAIT_GET;
        }
        if (achievementData.getGrade >= achievementData.achievementGradeCount - 1)
        {
            return AchievementState.FINISH;
        }
        return AchievementState.GET;
    }
	
	public List<AchievementData> GetGetingAchievementList()
    {
        // An empty list is returned as null, so callers only need a null test.
        if ((gettingList != null) && (gettingList.Count != 0))
        {
            return gettingList;
        }
        return null;
    }
	
	/// <summary>
	/// Returns the first claimable position in DataManager's list, or -1 if nothing is waiting.
	/// </summary>
	public int GetAchievementIndex()
    {
        List<AchievementData> dataList = DataManager.GetAchievementList();
        for (int i = 0; i < dataList.Count; i++)
        {
            if (GetAchievementState(dataList[i]) == AchievementState.WAIT_GET)
            {
                return i;
            }
        }
        return -1;
    }
	//得到奖励
	public int GetReward(AchievementData achievementData)
    {
        // The next tier index is clamped to 0..2. A getGrade of -1 gives index 0, and a getGrade
        // of 2 stays at 2, so a fully claimed entry keeps returning the last reward.
        int index = Mathf.Clamp(achievementData.getGrade + 1, 0, 2);
        return achievementData.RewardValue[index];
    }
	
	//二进制取出三位成就阶段
	public static int GetValue(int value, int index)
	{
	    // Packs 3-bit fields, with index n occupying bits 3n to 3n+2. Example: GetValue(320, 2) =
	    // (320 >> 6) & 7 = 5.
	    return (value >> (index * 3)) & 7;
	}
	
	//二进制写入三位成就阶段
	public static int SetValue(int value, int index, int grade)
	{
	    // grade is not masked, so it must be 0 to 7 or it spills into higher fields. Example:
	    // SetValue(0, 2, 5) = 5 << 6 = 320.
	    int mask = ~(7 << (index * 3));
	    // Only the target field is replaced and the other fields are kept. Example: SetValue(320,
	    // 0, 3) = 323.
	    return (grade << (index * 3)) | (value & mask);
	}
	
	public void InitAchievement()
    {
        if (!isInit)
        {
            List<AchievementData> dataList = DataManager.GetAchievementList();
            for (int i = 0; i < dataList.Count; i++)
            {
                // Adding zero stores nothing new but fills in count, getGrade, currentGrade and
                // currentTipsIndex. It also sends the analytics event for any tier that is reached
                // but still unclaimed.
                SaveAchievementCount(dataList[i], 0);
            }
            isInit = true;
        }
    }
	
	public void ClearGetingAchievementList()
    {
        if (gettingList != null)
        {
            // Empties the list but keeps the same instance for later adds.
            gettingList.Clear();
        }
    }
}
