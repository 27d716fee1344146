using UnityEngine;

public class TestVector : MonoBehaviour
{
	private Vector3 vec1 = new Vector3(-1, 1, 0);
	private Vector3 vec2 = new Vector3(-1, 1, 1);
	
	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
		Debug.DrawLine(Vector3.zero, vec1, Color.red);
		Debug.DrawLine(Vector3.zero, vec2, Color.blue);
		
		// Projecting onto Vector3.up keeps only the y part, so both yellow and black lines end at
		// (0, 1, 0) and overlap.
		Debug.DrawLine(Vector3.zero, Vector3.Project(vec1, Vector3.up), Color.yellow);
		Debug.DrawLine(Vector3.zero, Vector3.Project(vec2, Vector3.up), Color.black);
	}
}
