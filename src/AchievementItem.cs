using UnityEngine;

/// <summary>
/// One row of the achievement list: name, stars, progress and the button that claims a reached tier.
/// </summary>
public class AchievementItem : MonoBehaviour
{
    public UILabel NameLabel;
    public UILabel CountLabel;
    public UILabel RewardLabel;
    /// <summary>
    /// One star a tier; a claimed tier's star is yellow.
    /// </summary>
    public UISprite[] StarSprites;
    public GameObject GetButton;

    private AchievementData achievementData;
    private UIAchievementState achievementState;

    /// <summary>
    /// Claims the reached tier once: the reward (cash) is added and the list centres on the next
    /// achievement waiting to be claimed. A tier not reached or already claimed gives nothing.
    /// </summary>
    public void ClickGet()
    {
        AchievementManager manager = Singleton<AchievementManager>.Instance;
        if (manager.GetAchievementState(achievementData) != AchievementManager.AchievementState.WAIT_GET)
        {
            return;
        }
        // The effect plays on the star of the tier being claimed; none is claimed while one runs.
        if (!achievementState.PlayGetEffect(transform, StarSprites[achievementData.getGrade + 1].transform.localPosition))
        {
            return;
        }
        PlayerDataManager.AddCoinsOne(manager.GetAchievementReward(achievementData));
        PlayerDataManager.Save();
        UpdateItem();
        achievementState.UpdateGetList(1f);
    }

    public void InitItem(AchievementData achievementData, UIAchievementState achievementState)
    {
        this.achievementData = achievementData;
        this.achievementState = achievementState;
        UIEventListener.Get(GetButton).onClick = delegate { ClickGet(); };
        UpdateItem();
    }

    /// <summary>
    /// The progress shows against the next tier to claim, e.g. "3/5" for a count of 3 once the
    /// first tier (1) is claimed; the reward is that tier's.
    /// </summary>
    private void UpdateItem()
    {
        int nextGrade = Mathf.Min(achievementData.getGrade + 1, achievementData.achievementGradeCount - 1);
        NameLabel.text = achievementData.achievementName;
        CountLabel.text = achievementData.count + "/" + achievementData.GradeValue[nextGrade];
        RewardLabel.text = Singleton<AchievementManager>.Instance.GetReward(achievementData).ToString();
        for (int i = 0; i < StarSprites.Length; i++)
        {
            StarSprites[i].spriteName = (i <= achievementData.getGrade) ? "star_yellow" : "star_black";
        }
        NGUITools.SetActive(GetButton, Singleton<AchievementManager>.Instance.GetAchievementState(achievementData) == AchievementManager.AchievementState.WAIT_GET);
    }
}
