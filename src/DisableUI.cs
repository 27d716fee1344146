using UnityEngine;

public class DisableUI : MonoBehaviour {

	// Use this for initialization
	void OnEnable () {
		
		// Level1 and any lower performance level turn this UI object off each time it is enabled.
		if(Singleton<PerformanceManager>.Instance.GetCurrentPerFormanceLevel() <= PerformanceManager.Performance.Level1){
			gameObject.SetActiveRecursively(false);
		}
	}
}
