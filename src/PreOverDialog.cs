using UnityEngine;

/// <summary>
/// The continue offer, opened when time ran out with some kills short of the goal. Continue plays
/// the mission again with the use-again flag set, so LevelManager.StartLevel keeps its kills; Give
/// up goes to the result screen.
/// </summary>
public class PreOverDialog : MonoBehaviour
{
    public UILabel InfoLabel;

    private void OnEnable()
    {
        InfoLabel.text = StringUtil.GetPlayingObjectInfoStr(SingletonDontDestoryUnity<GameManger>.Instance.LevelManager);
    }

    public void ClickContinue()
    {
        GameManger gameManger = SingletonDontDestoryUnity<GameManger>.Instance;
        LevelData levelData = gameManger.LevelManager.CurrentLevelData;
        NGUITools.SetActive(base.gameObject, false);
        PlayerDataManager.UseAgainLevelName = levelData.LevelName;
        gameManger.DisableFeatureView();
        gameManger.NextSceneName = levelData.ScenceName;
        gameManger.UnloadResources();
        Application.LoadLevel("Empty");
    }

    public void ClickGiveUp()
    {
        NGUITools.SetActive(base.gameObject, false);
        SingletonUnity<GameInUIManager>.Instance.SetState(GameInUIManager.State.GameOverState);
    }
}
