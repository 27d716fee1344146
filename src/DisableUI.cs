using UnityEngine;

public class DisableUI : MonoBehaviour {

	// Use this for initialization
	void OnEnable () {
		
		// Low and any lower performance level turn this UI object off each time it is enabled.
		if(Singleton<PerformanceManager>.Instance.GetCurrentPerFormanceLevel() <= PerformanceManager.PerformanceLevel.Low){
			gameObject.SetActiveRecursively(false);
		}
	}
}
