using UnityEngine;

public class BoneTest : MonoBehaviour {
    SkinnedMeshRenderer characterSkiner = null;
	void Start () {
        // Looks up the SkinnedMeshRenderer on this same object, giving null if there is none.
        characterSkiner = transform.GetComponent<SkinnedMeshRenderer>();
      
	}
	
	// Update is called once per frame
	void Update () {
       

    }
}
