using UnityEngine;

/// <summary>
/// Steps the particle system manually by real elapsed time so it keeps animating when
/// Time.timeScale is zero, as in a paused menu.
/// </summary>
public class ParticaleAnimator : MonoBehaviour
{
    private ParticleSystem particles;

    private double lastRealTime;

    private void Awake()
    {
        this.particles = base.GetComponent<ParticleSystem>();
        this.particles.playbackSpeed = 0.1f;
    }

    private void Start()
    {
        this.lastRealTime = (double)Time.realtimeSinceStartup;
    }

    private void Update()
    {
        float elapsed = Time.realtimeSinceStartup - (float)this.lastRealTime;
        // Simulate without restart goes on from the last frame's state; the elapsed value is
        // scaled by the 0.1 playback speed set in Awake.
        this.particles.Simulate(elapsed, true, false);
        this.lastRealTime = (double)Time.realtimeSinceStartup;
    }
}
