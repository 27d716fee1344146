/*
 * Spins its object about the z axis at 40 degrees per second.
 */
using UnityEngine;

public class UIRation : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
		base.transform.Rotate(-Vector3.forward * 40f * Time.deltaTime);
	}
}
