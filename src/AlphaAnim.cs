using UnityEngine;

/// <summary>
/// Fade component whose time, one second by default, is set in the Inspector.
/// </summary>
public class AlphaAnim : MonoBehaviour 
{
	public float time = 1.0f;
	
	public void MyUpdate()
	{
		
	}
	
	void OnEnable() {
	
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
