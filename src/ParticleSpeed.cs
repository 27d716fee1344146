/*
 * Sets the attached particle system's playback speed to normal (1) on Awake.
 */
using UnityEngine;

public class ParticleSpeed : MonoBehaviour
{
	private void Awake()
	{
        base.particleSystem.playbackSpeed = 1f;
	}
}
