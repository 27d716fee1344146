/*
 * An empty behaviour: Start and Update are defined but do nothing.
 */
using UnityEngine;

public class Peopele : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}
