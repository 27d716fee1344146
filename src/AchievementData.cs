using System.Reflection;

/// <summary>
/// One row of the achievement table, plus the progress AchievementManager loads into it from
/// PlayerPrefs. Table fields are filled by name, so renaming a field breaks loading.
/// </summary>
[Obfuscation(Exclude = true)]
public class AchievementData
{
    public enum AchievementType
    {
        ANIMAL,
        ANIMAL_ENVIRONMENT_COUNT,
        ANIMAL_WEAPON_COUNT,
        ANIMAL_WEAPON_BIRD,
        ANIMAL_ORGAN_COUNT,
        WEAPON_OWN_COUNT,
        WEAPON_BUY_SPEC,
        WEAPON_UPGRADE_COUNT,
        WEAPON_UPGRADE_FINISH_COUNT,
        REGION_FINISH,
        ITEM_SUMMONER,
        ITEM_BATTERY,
        ITEM_DRINK,
    }

    public string achievementName;
    public AchievementType achievementType;
    public string achievementRequire1;
    public bool isTips;

    /// <summary>
    /// Count needed for each tier, lowest first (table cell "10#50#100").
    /// </summary>
    public int[] GradeValue;

    /// <summary>
    /// Reward of each tier, in the same order (table cell "100#200#300").
    /// </summary>
    public int[] RewardValue;

    public int count;
    public int getGrade = -1;
    public int currentGrade = -1;
    public int currentTipsIndex = -1;

    public int achievementGradeCount
    {
        get { return GradeValue.Length; }
    }

    public int gradeThirdValue
    {
        get { return GradeValue[2]; }
    }
}
