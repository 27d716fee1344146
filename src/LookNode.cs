/*
 * Holds inspector-set data only: four angle limits and a time, and Awake does nothing.
 */
using UnityEngine;

public class LookNode : MonoBehaviour {
	public float LeftAngle;
	public float RightAngle;
	public float UpAngle;
	public float DownAngle;
	public float time;
	void Awake()
	{
	}
}
