using UnityEngine;

/// <summary>
/// The daily bonus dialog of the seven-day login reward.
/// </summary>
public class UISevenDayBouns : MonoBehaviour
{
    public UILabel DayLabel;
    public UILabel RewardLabel;

    /// <summary>
    /// Cash of each day's bonus, the first day first.
    /// </summary>
    private int[] dayCoins = { 200, 400, 600, 800, 1000, 1500, 2000 };

    public void ClickOk()
    {
        SingletonUnity<MenuUIManager>.Instance.RemoveDialog(5);
        Destroy(gameObject);
    }

    /// <summary>
    /// day is the bonus day PlayerDataManager.GetSevenDayReward has just saved as taken, 0..6, and
    /// its cash is added here; -1 (taken today) shows the dialog with nothing to add.
    /// </summary>
    public void InitDialog(int day)
    {
        if (day < 0)
        {
            DayLabel.text = string.Empty;
            RewardLabel.text = "Today's bonus is taken. Come back tomorrow!";
            return;
        }
        PlayerDataManager.AddCoinsOne(dayCoins[day]);
        PlayerDataManager.Save();
        DayLabel.text = "Day " + (day + 1);
        RewardLabel.text = dayCoins[day].ToString();
    }
}
