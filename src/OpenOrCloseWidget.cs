/*
 * On Awake, switches two inspector-assigned object groups by the current performance level. At
 * Lowest and Low, Windows editor and player builds hide the groups. Elsewhere, Lowest destroys
 * both groups, drops lightmaps, doubles the ambient light and turns off fog, while Low destroys
 * lowArray, keeps array and turns off fog. Low then unloads unused assets a frame later. Other
 * levels activate both groups. In play mode, prefabs listed for the scene and level are then
 * loaded as children.
 */
using System.Collections;
using UnityEngine;
/// <summary>
/// 是否启用widget相关
/// </summary>
public class OpenOrCloseWidget : MonoBehaviour
{

    void Awake()
    {

        QualitySet();
    }

    void Start()
    {
    }

    IEnumerator WaitFor()
    {
        // Destroy takes effect at the end of the frame, so waiting one frame lets destroyed
        // objects be freed by the unload.
        yield return null;
        Resources.UnloadUnusedAssets();

    }

    private void LoadDynamic(PerformanceManager.PerformanceLevel dynamicLevel)
    {
        // The key is the scene name followed by the enum name, and each entry is loaded from the
        // ScenceLoad resource folder.
        var DLDict = DataManager.GetDynamicLoadList(SingletonDontDestoryUnity<GameManger>.Instance.LevelManager.CurrentLevelData.ScenceName + dynamicLevel);

        if (SingletonDontDestoryUnity<GameManger>.Instance.LevelManager.CurrentLevelData.ScenceName.Contains("scene_forest_day"))
            return;
        if (DLDict != null)
        {
            for (int i = 0; i < DLDict.Count; i++)
            {
                GameObject LChildObject = Instantiate(Resources.Load("ScenceLoad/" + DLDict[i])) as GameObject;
                // Each loaded prefab sits under this object with zero local offset and rotation.
                LChildObject.transform.parent = this.transform;
                LChildObject.transform.localPosition = Vector3.zero;
                LChildObject.transform.localEulerAngles = Vector3.zero;
            }

        }
    }

    void QualitySet()
    {

        switch (Singleton<PerformanceManager>.Instance.GetCurrentPerFormanceLevel())
        {
            case PerformanceManager.PerformanceLevel.Lowest:
                if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer)
                {
                    for (int i = 0; i < array.Length; i++)
                    {
                        array[i].SetActiveRecursively(false);
                    }
                    for (int i = 0; i < lowArray.Length; i++)
                    {
                        lowArray[i].SetActiveRecursively(false);
                    }
                }
                else
                {
                    for (int i = 0; i < array.Length; i++)
                    {                        
                        // DestroyImmediate removes the object at once rather than at the end of
                        // the frame.
                        DestroyImmediate(array[i]);
                    }

                    for (int i = 0; i < lowArray.Length; i++)
                    {
                        DestroyImmediate(lowArray[i]);
                    }
                    LightmapSettings.lightmaps = new LightmapData[0];
                    // Adds the colour to itself, doubling every channel. For example, 0.2 becomes
                    // 0.4.
                    RenderSettings.ambientLight += RenderSettings.ambientLight;
                    if (RenderSettings.fog)
                        RenderSettings.fog = false;
                    
                }

                break;


            case PerformanceManager.PerformanceLevel.Low:
                if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer)
                {
                    for (int i = 0; i < array.Length; i++)
                    {
                        array[i].SetActiveRecursively(false);
                    }
                    for (int i = 0; i < lowArray.Length; i++)
                    {
                        lowArray[i].SetActiveRecursively(false);
                    }
                }
                else
                {
                    for (int i = 0; i < lowArray.Length; i++)
                    {
                        Destroy(lowArray[i]);
                    }

                    for (int i = 0; i < array.Length; i++)
                    {
                        array[i].SetActiveRecursively(true);
                    }
                    if (RenderSettings.fog)
                        RenderSettings.fog = false;
                }
                StartCoroutine(WaitFor());
                break;

            default:
                for (int i = 0; i < array.Length; i++)
                {
                    array[i].SetActiveRecursively(true);
                }
                
                for (int i = 0; i < lowArray.Length; i++)
                {
                    lowArray[i].SetActiveRecursively(true);
                }

                break;
        }

        if (!Application.isPlaying)
        {
            // When not playing, Windows hides both groups whatever level was chosen above.
            if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer)
            {
                for (int i = 0; i < array.Length; i++)
                {
                    array[i].SetActiveRecursively(false);
                }
                for (int i = 0; i < lowArray.Length; i++)
                {
                    lowArray[i].SetActiveRecursively(false);
                }
            }
        }
        else
            LoadDynamic(Singleton<PerformanceManager>.Instance.GetCurrentPerFormanceLevel());
    }
    /// <summary>
    /// Kept at Low and dropped at Lowest, while lowArray is dropped at both.
    /// </summary>
    public GameObject[] array;
    public GameObject[] lowArray;
    public PerformanceManager.PerformanceLevel NeedLevel = PerformanceManager.PerformanceLevel.Low;
    public PerformanceManager.PerformanceLevel NeedLevel2 = PerformanceManager.PerformanceLevel.Medium;
    public PerformanceManager.PerformanceLevel NeedLevel3 = PerformanceManager.PerformanceLevel.Hight;
}
