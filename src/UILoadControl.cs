/*
 * Sets up a level scene. Awake creates the UI root only when no GameInUIManager exists yet, and
 * keeps it so OnDestroy can remove it. LoadScrits then instantiates the game scripts prefab and
 * makes sure ViewManager and InfraredManager are attached, with the infrared shader set to
 * Environment. Because Awake runs before Start, all of this is in place before the player is
 * created.
 */
using UnityEngine;

public class UILoadControl : MonoBehaviour
{
    public PerformanceManager.PerformanceLevel NeedLevel = PerformanceManager.PerformanceLevel.Medium;
    private GameObject mGameObject = null;

    void Awake()
    {
		if(SingletonUnity<GameInUIManager>.Exists == false)
		{
			mGameObject = GameObject.Instantiate(Resources.Load("UI Root")) as GameObject;
		}
        LoadScrits();
    }

    /// <summary>
    /// The level scene's start: the player is made and the target animal shown in the preview.
    /// </summary>
    void Start()
    {
        SingletonDontDestoryUnity<GameManger>.Instance.CreaterPlayer();
        SingletonUnity<PlayerCamera>.Instance.StartShowCase();
    }

    public void LoadScrits()
    {
        GameObject go = null;
        // go is always null here, so the prefab is instantiated on every call.
        if(go==null){
			go = GameObject.Instantiate(Resources.Load("GameScripts")) as GameObject;
		}
		if(this.gameObject.GetComponent<ViewManager>()==null){
			base.gameObject.AddComponent<ViewManager>();
		}
		InfraredManager infrared = base.gameObject.GetComponent<InfraredManager>();
		if(infrared==null){
			infrared = base.gameObject.AddComponent<InfraredManager>();
		}
		infrared.mCurrentShader = InfraredManager.ShaderType.Environment;
    }

    void OnDestroy()
    {
        // Only a UI root that this component made is destroyed; one that already existed is left
        // alone.
        if (mGameObject != null)
        {
            GameObject.Destroy(mGameObject);
        }
    }
}
