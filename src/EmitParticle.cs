/*
 * Ties a legacy ParticleEmitter on the same GameObject to the object's active state. Enabling
 * clears old particles and restarts emission; disabling stops emission and the emitter. Nothing
 * happens if Awake found no emitter.
 */
using UnityEngine;

public class EmitParticle : MonoBehaviour
{
    private ParticleEmitter emitter;

    private void Awake()
    {
        this.emitter = base.GetComponent<ParticleEmitter>();
    }

    private void OnDisable()
    {
        if (this.emitter != null)
        {
            this.emitter.emit = false;
            this.emitter.enabled = false;
        }
    }

    private void OnEnable()
    {
        if (this.emitter != null)
        {
            this.emitter.ClearParticles();
            this.emitter.emit = true;
            this.emitter.enabled = true;
        }
    }
}
