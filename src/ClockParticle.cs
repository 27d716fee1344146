/*
 * Replays particle systems at random intervals, but only when the current performance level
 * reaches NeedLevel, otherwise the object and its children are deactivated. Start gathers the
 * systems and schedules PlayParticle after startTime; each run plays them all and reschedules
 * itself, and OnDisable cancels the pending call.
 */
using UnityEngine;

public class ClockParticle : MonoBehaviour {
    public float minTimePeriod = 15;
    public float maxTimePeriod = 20;
    public PerformanceManager.PerformanceLevel NeedLevel = PerformanceManager.PerformanceLevel.Medium;
    public float startTime;
    public bool IsNeedChild;

    ParticleSystem[] particleSystems;

    void OnDisable()
    {
        CancelInvoke();
    }

    void PlayParticle()
    {
        if (particleSystems != null)
        {
            int count = particleSystems.Length;
            for (int i = 0; i < count; i++)
            {
                particleSystems[i].Play();
            }
        }

        // Float Random.Range includes both ends, so with 15 and 20 the next play falls 15 to 20
        // seconds later.
        float time = Random.Range(minTimePeriod, maxTimePeriod);
        Invoke("PlayParticle", time);
    }

    void Start()
    {
        if ((int)NeedLevel > (int)Singleton<PerformanceManager>.Instance.GetCurrentPerFormanceLevel())
        {
            gameObject.SetActiveRecursively(false);
        }
        else
        {
            if (IsNeedChild)
            {
                particleSystems = GetComponentsInChildren<ParticleSystem>();
            }
            else
            {
                particleSystems = new ParticleSystem[] { particleSystem };
            }
            Invoke("PlayParticle", startTime);
        }
    } 
}
