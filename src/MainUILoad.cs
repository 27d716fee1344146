/*
 * Above NeedLevel it instantiates Main_ui. At or below it, it uses ui_small, clears the lightmaps
 * and doubles the ambient light.
 */
using UnityEngine;

public class MainUILoad : MonoBehaviour {

	public PerformanceManager.PerformanceLevel NeedLevel;
	void Awake()
	{
		if(Singleton<PerformanceManager>.Instance.GetCurrentPerFormanceLevel() > NeedLevel)
		{
			GameObject.Instantiate(Resources.Load("Main_ui"));
		}
		else
		{
			GameObject.Instantiate(Resources.Load("ui_small"));
			LightmapSettings.lightmaps = new LightmapData[0];
			RenderSettings.ambientLight += RenderSettings.ambientLight;
		}
	}
}
