using UnityEngine;

/// <summary>
/// Zone that tells the level manager when something enters, either a "new" event or a tip keyed by
/// the object name.
/// </summary>
public class TrigerTips : MonoBehaviour {

	// Use this for initialization
	void Start () {
        Collider col = GetComponent<Collider>();
        if (col != null)
        {
            col.isTrigger = true;
        }
        else
        {
            // Collider is abstract, so a box is added as the zone.
            col = gameObject.AddComponent<BoxCollider>();
            col.isTrigger = true;
        }
	}

    void OnTriggerEnter(Collider other)
    {
        // The tag picks the event; any other tag sends this object's name as the tip key.
        if(this.gameObject.tag == "TrigerNew")
        {
            SingletonUnity<SpecialLevelManager>.Instance.TrigerNew();
        }else
        {
            SingletonUnity<SpecialLevelManager>.Instance.TrigerTips(gameObject.name);
        }
    }
}
