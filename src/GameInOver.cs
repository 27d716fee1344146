using UnityEngine;

/// <summary>
/// The result screen. On GameOverState, which has just paid the reward (LevelManager.GetReward),
/// it shows the outcome, the cash of each reward part and their sum, and toasts the achievements
/// the level reached. Next (a win only) goes to the region's next mission, Retry plays the same
/// mission again, Exit leaves for the menu as the back key does.
/// </summary>
public class GameInOver : MonoBehaviour
{
    public UILabel TitleLabel;
    public UILabel ObjectLabel;
    public UILabel LevelRewardLabel;
    public UILabel QualityRewardLabel;
    public UILabel HeartRewardLabel;
    public UILabel LungRewardLabel;
    public UILabel BrainRewardLabel;
    public UILabel TotalRewardLabel;
    public GameObject NextButton;
    public GameObject MenuButton;

    private void EnterState(GameInUIManager.State state)
    {
        if (state == GameInUIManager.State.GameOverState)
        {
            LevelManager levelManager = SingletonDontDestoryUnity<GameManger>.Instance.LevelManager;
            bool won = levelManager.CurrentLeveState == LevelManager.LevelState.Won;
            TitleLabel.text = won ? "Mission complete" : "Mission failed";
            ObjectLabel.text = StringUtil.GetPlayingObjectInfoStr(levelManager);
            int level = levelManager.GetLevelReward();
            int quality = levelManager.GetQualityReward();
            int heart = levelManager.GetHeartReward();
            int lung = levelManager.GetLungReward();
            int brain = levelManager.GetBrainReward();
            LevelRewardLabel.text = level.ToString();
            QualityRewardLabel.text = quality.ToString();
            HeartRewardLabel.text = heart.ToString();
            LungRewardLabel.text = lung.ToString();
            BrainRewardLabel.text = brain.ToString();
            TotalRewardLabel.text = (level + quality + heart + lung + brain).ToString();
            NGUITools.SetActive(NextButton, won);
            Singleton<AchievementManager>.Instance.showAchievement();
            if (won)
            {
                this.ShowHelp();
            }
        }
    }

    /// <summary>
    /// A lesson won goes on from here, the hand on Exit: the truck lesson to the shot lesson's first
    /// step, the shot lesson to its last, and the thermal lesson, done, to the goggles in the store.
    /// </summary>
    private void ShowHelp()
    {
        GameHelperManager helper = GameHelperManager.Instance;
        GameHelperManager.HELPINDEXSTATE next;
        if (helper.IsHelpIndexState(GameHelperManager.HELPINDEXSTATE.TRUCK_SHOT_NEXT_STATE))
        {
            next = GameHelperManager.HELPINDEXSTATE.SHOT_STATE_CLICK_STATE;
        }
        else if (helper.IsHelpIndexState(GameHelperManager.HELPINDEXSTATE.SHOT_STATE_SHOT_STATE))
        {
            next = GameHelperManager.HELPINDEXSTATE.SHOT_STATE_OK_STATE;
        }
        else if (helper.IsHelpIndexState(GameHelperManager.HELPINDEXSTATE.THERMAL_STATE_SHOT_STATE))
        {
            next = GameHelperManager.HELPINDEXSTATE.THERMAL_STATE_GO_WEAPON_STATE;
            PlayerDataManager.SetGameHelper(GameHelperManager.HelpState.THERMAL_STATE);
            PlayerDataManager.ShowThermalHint = true;
        }
        else
        {
            return;
        }
        helper.AddPanel(MenuButton, 14);
        helper.ShowHelpState(next, 1f, 0f, false);
    }

    public void ClickNext()
    {
        SingletonDontDestoryUnity<GameManger>.Instance.SetNext();
    }

    /// <summary>
    /// A new start of the mission, leaving the level as Exit does: it takes its passes as accepting
    /// it does, and with too few the buy dialog opens instead.
    /// </summary>
    public void ClickRetry()
    {
        LevelData levelData = SingletonDontDestoryUnity<GameManger>.Instance.LevelManager.CurrentLevelData;
        if (PlayerDataManager.GetPlayerEnergy() < levelData.energyCost)
        {
            SingletonUnity<UITopMenu>.Instance.ClickEnergy();
            return;
        }
        SingletonDontDestoryUnity<GameManger>.Instance.UnloadResources();
        SingletonDontDestoryUnity<GameManger>.Instance.SetLevel(levelData);
    }

    public void ClickExit()
    {
        Time.timeScale = 1;
        SingletonDontDestoryUnity<GameManger>.Instance.ExitGamein();
    }

    private void OnDisable()
    {
        if (SingletonUnity<GameInUIManager>.Exists)
        {
            SingletonUnity<GameInUIManager>.Instance.onStateEnterEvent -= EnterState;
        }
    }

    private void OnEnable()
    {
        if (SingletonUnity<GameInUIManager>.Exists)
        {
            SingletonUnity<GameInUIManager>.Instance.onStateEnterEvent += EnterState;
        }
    }
}
