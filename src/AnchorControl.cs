using UnityEngine;

public class AnchorControl : MonoBehaviour 
{
	public UIAnchor uiAnchor;
	// Use this for initialization
	void Start () 
	{
		// Replaces any Inspector value with the attached UIAnchor.
		uiAnchor = GetComponent<UIAnchor>();
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	public void AnchorFinish()
	{
		// Null before Start or when no UIAnchor is attached.
		if(uiAnchor != null)
		{
			uiAnchor.enabled = false;
		}
	}
}
