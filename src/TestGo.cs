using UnityEngine;

public class TestGo : MonoBehaviour
{
    /// <summary>
    /// Picks the current Desert level-mode mission, sets the scene name, then goes through the
    /// "Empty" scene, which presumably loads it.
    /// </summary>
    public void Go()
    {
        LevelData levelData =
            SingletonDontDestoryUnity<GameManger>.Instance.LevelManager.GetCurrentMissionByMode(
                "Desert",
                LevelData.MissionMode.LevelMode);
        SingletonDontDestoryUnity<GameManger>.Instance.SetLevel(levelData);

        SingletonDontDestoryUnity<GameManger>.Instance.ScenceName = "desert_day1";
        Application.LoadLevel("Empty");
    }

    /// <summary>
    /// Start this instance.
    /// </summary>
    private void Start()
    {
        string file = Application.dataPath + @"/DownLoadFiles/rifle_ar27.unity3d";
        Debug.Log(file);
        // Loads the bundle straight from the data folder; a missing file leaves _bundle null and
        // the next line throws.
        AssetBundle _bundle = AssetBundle.CreateFromFile(file);
        Debug.Log(_bundle.Load("rifle_ar27"));
        Instantiate(_bundle.Load("rifle_ar27"), Vector3.zero, Quaternion.identity);
        // Unloads the bundle but keeps the copy, so loading this scene again can open it anew.
        _bundle.Unload(false);
    }

    /// <summary>
    /// Update this instance.
    /// </summary>
    private void Update()
    {
    }
}
