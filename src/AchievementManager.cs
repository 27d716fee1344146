using UnityEngine;
using System.Collections.Generic;
using System.Linq;

//成就系统数据管理模块
public class AchievementManager : Singleton<AchievementManager>
{
	private bool isInit;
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
	/// Achievements that reached an unclaimed tier and wait for showAchievement to tip them. The
	/// same entry can be added more than once.
	/// </summary>
	private List<AchievementData> gettingList;
	//关于游戏成就系统中的保存等级数，达到的等级，显示的数据的记录
	private string achievementPlayerPrefsGradeTag = "_grade";
	/// <summary>
	/// Keys are achievementName plus a suffix. The bare name holds the count, _grade the claimed
	/// tier and _tips the last tier already tipped.
	/// </summary>
	private string achievementPlayerPrefsTipsTag = "_tips";
	
	//达到某种条件添加对应成就
	public void AddAchievement(AnimalData animalData_0, LevelData levelData_0, WeaponData weaponData_0, string strData)
	{
		List<AchievementData> dataList = DataManager.GetAchievementList();
		for (int i = 0; i < dataList.Count; i++)
        {
            // SaveAchievementCount sits last in each condition, so the count only grows when type
            // and requirement match. An empty strData means a kill. A non-empty one is an organ
            // hit, which counts only for ANIMAL_ORGAN_COUNT.
            if ((dataList[i].achievementType == AchievementData.AchievementType.ANIMAL) && (animalData_0.AnimalName.Contains(dataList[i].achievementRequire1))
				 && string.IsNullOrEmpty(strData) && SaveAchievementCount(dataList[i], 1))
            {
                if (gettingList == null)
                    gettingList = new List<AchievementData>();
                gettingList.Add(dataList[i]);
            }
            // Scene achievements need a non-empty requirement contained in the scene name.
            if (((dataList[i].achievementType == AchievementData.AchievementType.ANIMAL_ENVIRONMENT_COUNT) && (string.IsNullOrEmpty(strData)
				&& (!string.IsNullOrEmpty(dataList[i].achievementRequire1) && levelData_0.ScenceName.Contains(dataList[i].achievementRequire1))
				&& SaveAchievementCount(dataList[i], 1))))
            {
                if (gettingList == null)
                    gettingList = new List<AchievementData>();
                gettingList.Add(dataList[i]);
            }
            if ((dataList[i].achievementType == AchievementData.AchievementType.ANIMAL_WEAPON_COUNT) && (string.IsNullOrEmpty(strData)
				&& (dataList[i].achievementRequire1 == weaponData_0.weaponType.ToString()) && SaveAchievementCount(dataList[i], 1)))
            {
                if (gettingList == null)
                    gettingList = new List<AchievementData>();
                gettingList.Add(dataList[i]);
            }
			// Counts only when both the weapon type matches and the animal is a bird.
			if ((dataList[i].achievementType == AchievementData.AchievementType.ANIMAL_WEAPON_BIRD) && (string.IsNullOrEmpty(strData)
				&& (dataList[i].achievementRequire1 == weaponData_0.weaponType.ToString()) && (animalData_0.animalType == AnimalType.BIRD) && SaveAchievementCount(dataList[i], 1)))
            {
                if (gettingList == null)
                    gettingList = new List<AchievementData>();
                gettingList.Add(dataList[i]);
            }
			if ((dataList[i].achievementType == AchievementData.AchievementType.ANIMAL_ORGAN_COUNT) && (!string.IsNullOrEmpty(strData)
                && (dataList[i].achievementRequire1 == strData) && SaveAchievementCount(dataList[i], 1)))
            {
                if (gettingList == null)
                    gettingList = new List<AchievementData>();
                gettingList.Add(dataList[i]);
            }
		}
	}
	
	public void AddAchievementBuyWeapon(WeaponTableData weaponTableData_0)
    {
        // Purchases toast at once instead of queueing.
        List<AchievementData> dataList = DataManager.GetAchievementList();
        for (int i = 0; i < dataList.Count; i++)
        {
            if ((dataList[i].achievementType == AchievementData.AchievementType.WEAPON_OWN_COUNT) && SaveAchievementCount(dataList[i], 1))
            {
                showAchievementTips(dataList[i]);
            }

            // Counts weapon types at or after Pistol in enum order, so reordering WeaponType
            // changes which purchases count.
            if ((dataList[i].achievementType == AchievementData.AchievementType.WEAPON_BUY_SPEC) && (weaponTableData_0.BaseData.weaponType >= WeaponData.WeaponType.Pistol)
                && SaveAchievementCount(dataList[i], 1))
            {
                showAchievementTips(dataList[i]);
            }
        }
    }
	
	public void AddAchievementUpgradeWeapon(WeaponTableData weaponTableData_0)
    {
        List<AchievementData> dataList = DataManager.GetAchievementList();
        for (int i = 0; i < dataList.Count; i++)
        {
            if ((dataList[i].achievementType == AchievementData.AchievementType.WEAPON_UPGRADE_COUNT) && SaveAchievementCount(dataList[i], 1))
            {
                showAchievementTips(dataList[i]);
            }

            // Counts only upgrades for which IsUpgradeFinishData holds.
            if ((dataList[i].achievementType == AchievementData.AchievementType.WEAPON_UPGRADE_FINISH_COUNT) && weaponTableData_0.IsUpgradeFinishData() 
                && SaveAchievementCount(dataList[i], 1))
            {
                showAchievementTips(dataList[i]);
            }
        }
    }
	
	public void AddChievementRegionFinish(LevelData levelData_0)
    {
        List<AchievementData> dataList = DataManager.GetAchievementList();
        for (int i = 0; i < dataList.Count; i++)
        {
            // Here the requirement string contains the region name, the reverse of the animal and
            // scene checks.
            if ((dataList[i].achievementType == AchievementData.AchievementType.REGION_FINISH) && dataList[i].achievementRequire1.Contains(levelData_0.RegionName)
                && SaveAchievementCount(dataList[i], 1))
            {
                showAchievementTips(dataList[i]);
            }
        }
    }
	
	public void AddAchievementSummoner()
    {
        // Item use queues for showAchievement instead of toasting at once.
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
	
    public void showAchievement()
    {
        // Runs only while the top menu exists and is active. Otherwise the queue is kept for a
        // later call.
        if (SingletonUnity<UITopMenu>.Exists && SingletonUnity<UITopMenu>.Instance.gameObject.active)
        {
            List<AchievementData> gettingAchievementData = GetGetingAchievementList();
            int num = -1;
            if (gettingAchievementData != null)
            {
                // Every queued entry is marked as tipped at its current tier, but only the last
                // one with isTips and a tier not tipped before is toasted.
                for (int i = 0; i < gettingAchievementData.Count; i++)
                {
                    if (gettingAchievementData[i].isTips && gettingAchievementData[i].currentTipsIndex < gettingAchievementData[i].currentGrade)
                    {
                        num = i;
                    }
                    gettingAchievementData[i].currentTipsIndex = gettingAchievementData[i].currentGrade;
                    PlayerPrefs.SetInt(gettingAchievementData[i].achievementName + achievementPlayerPrefsTipsTag, gettingAchievementData[i].currentTipsIndex);
                }
                if (num > -1)
                {
                    SingletonUnity<UITopMenu>.Instance.Toast(gettingAchievementData[num], 2f);
                }
                ClearGetingAchievementList();
            }
        }
    }
	
    private void showAchievementTips(AchievementData achievementData_0)
    {
        // When this check fails, the tips index is neither set nor saved. A tier already tipped is
        // not tipped again.
        if (SingletonUnity<UITopMenu>.Exists && SingletonUnity<UITopMenu>.Instance.gameObject.active && achievementData_0.isTips
            && achievementData_0.currentTipsIndex < achievementData_0.currentGrade)
        {
            SingletonUnity<UITopMenu>.Instance.Toast(achievementData_0, 2f);
            achievementData_0.currentTipsIndex = achievementData_0.currentGrade;
            PlayerPrefs.SetInt(achievementData_0.achievementName + achievementPlayerPrefsTipsTag, achievementData_0.currentTipsIndex);
        }
    }
	
	//保存成就阶段
	public bool SaveAchievementCount(AchievementData achievementData_0, int addCount)
    {
        int num = PlayerPrefs.GetInt(achievementData_0.achievementName, 0) + addCount;
        // The stored count stops at the third tier's value.
        if (num > achievementData_0.gradeThirdValue)
        {
            num = achievementData_0.gradeThirdValue;
        }
        PlayerPrefs.SetInt(achievementData_0.achievementName, num);
        achievementData_0.count = num;
        achievementData_0.getGrade = PlayerPrefs.GetInt(achievementData_0.achievementName + achievementPlayerPrefsGradeTag, -1);
        achievementData_0.currentTipsIndex = PlayerPrefs.GetInt(achievementData_0.achievementName + achievementPlayerPrefsTipsTag, -1);
        achievementData_0.currentGrade = -1;
        // Scans from the top tier down for the highest threshold reached. With GradeValue {10, 50,
        // 100}, a count of 55 gives currentGrade 1. Below 10 it stays -1.
        for (int i = achievementData_0.achievementGradeCount - 1; i > -1; i--)
        {
            if (num >= achievementData_0.GradeValue[i])
            {
                achievementData_0.currentGrade = i;
                break;
            }
        }
        // True whenever a reached tier is still unclaimed, not only on the call that crosses it.
        // Each such call sends the analytics event.
        if (achievementData_0.getGrade < achievementData_0.currentGrade)
        {
            SingletonDontDestoryUnity<GameManger>.Instance.FlurrySend(GameManger.string_7, achievementData_0.achievementName, achievementData_0.currentGrade.ToString());
            return true;
        }
        return false;
    }
	
	//得到成就阶段
	public int GetAchievement(AchievementData achievementData_0)
    {
        return Mathf.Max(achievementData_0.currentGrade, achievementData_0.getGrade);
    }
	
    //得到成就奖励
    public int GetAchievementReward(AchievementData achievementData_0)
    {
        // Claims one tier. getGrade advances only for a positive reward, yet the grade key is
        // written either way.
        int num = GetReward(achievementData_0);
        if (num > 0)
        {
            achievementData_0.getGrade++;
        }
        PlayerPrefs.SetInt(achievementData_0.achievementName + achievementPlayerPrefsGradeTag, achievementData_0.getGrade);
        return num;
    }
	
	//得到玩得成就，未领取的
	public int GetAchievementState()
    {
        // Number of achievements with a reached but unclaimed tier.
        int num = 0;
        List<AchievementData> dataList = DataManager.GetAchievementList();
        for (int i = 0; i < dataList.Count; i++)
        {
            if (GetAchievementState(dataList[i]) == AchievementState.WAIT_GET)
            {
                num++;
            }
        }
        return num;
    }
	
	public AchievementState GetAchievementState(AchievementData achievementData_0)
    {
        // WAIT_GET wins over FINISH. FINISH means the last tier index has been claimed.
        if (achievementData_0.getGrade < achievementData_0.currentGrade)
        {
            return AchievementState.WAIT_GET;
        }
        if (achievementData_0.getGrade >= achievementData_0.achievementGradeCount - 1)
        {
            return AchievementState.FINISH;
        }
        return AchievementState.GET;
    }
	
	public List<AchievementData> GetGetingAchievementList()
    {
        // Returns null rather than an empty list, so callers must check for null.
        if ((gettingList != null) && (gettingList.Count != 0))
        {
            return gettingList;
        }
        return null;
    }
	
	public int GetAchievementIndex()
    {
        List<AchievementData> dataList = DataManager.GetAchievementList();
        for (int i = 0; i < dataList.Count; i++)
        {
            // First list index waiting to be claimed, or -1 when none is.
            if (GetAchievementState(dataList[i]) == AchievementState.WAIT_GET)
            {
                return i;
            }
        }
        return -1;
    }
	//得到奖励
	public int GetReward(AchievementData achievementData_0)
    {
        // A getGrade of -1 reads RewardValue[0]. After the third tier is claimed the index stays
        // at 2, so RewardValue needs at least three entries.
        int num = Mathf.Clamp(achievementData_0.getGrade + 1, 0, 2);
        return achievementData_0.RewardValue[num];
    }
	
	//二进制取出三位成就阶段
	public static int GetValue(int int_0, int int_1)
	{
	    // Each field is three bits holding 0 to 7, with field n starting at bit n*3. Example:
	    // GetValue(43, 1) = (43 >> 3) & 7 = 5.
	    return (int_0 >> (int_1 * 3)) & 7;
	}
	
	//二进制写入三位成就阶段
	public static int SetValue(int int_0, int int_1, int int_2)
	{
	    // int_2 is not masked, so it must be 0 to 7 or it spills into higher fields. Example:
	    // SetValue(0, 2, 5) = 5 << 6 = 320.
	    int mask = ~(7 << (int_1 * 3));
	    return (int_2 << (int_1 * 3)) | (int_0 & mask);
	}
	
	public void InitAchievement()
    {
        // Adding zero loads stored counts and tiers into each AchievementData without changing
        // them. It also sends analytics for any unclaimed tier. It runs once per manager instance.
        if (!isInit)
        {
            List<AchievementData> dataList = DataManager.GetAchievementList();
            for (int i = 0; i < dataList.Count; i++)
            {
                SaveAchievementCount(dataList[i], 0);
            }
            isInit = true;
        }
    }
	
	public void ClearGetingAchievementList()
    {
        if (gettingList != null)
        {
            gettingList.Clear();
        }
    }
}
