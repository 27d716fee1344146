/*
 * On Start, looks up every name in m_AnimNames on this object's Animation component and logs each
 * one that has no clip, giving a console list of missing animations.
 */
using UnityEngine;

/// <summary>
/// TestAnimals.
/// </summary>
public class TestAnimals : MonoBehaviour
{
    /// <summary>
    /// HitToRun appears twice, so if that clip is missing its name is logged twice.
    /// </summary>
    private string[] m_AnimNames = new[]
                                       {
                                           "Breathe_Heartbeat",
                                           "DeathFront",
                                           "DeathLeft",
                                           "DeathRight", 
                                           "HitToRun",
                                           "HitToWound",
                                           "Idle1", 
                                           "Idle2",
                                           "Idle3",
                                           "Idle4",
                                           "IdleToWalk",
                                           "Run",
                                           "RunDeath",
                                           "RunDeathHeadLeft",
                                           "RunDeathHeadRight",
                                           "RunHitToWounded",
                                           "HitToRun",
                                           "Vigilance",
                                           "VigilanceToDeath",
                                           "Walk",
                                           "WalkToIdle",
                                           "WoundedWalkHitReact",
                                           "WoundedWalk", 
                                           "fly", 
                                           "Glide", 
                                           "HitToDrop",
                                           "Impact", 
                                           "Drop", 
                                           "Attack", 
                                           "AttackDeath"
                                       };

    private void Check()
    {
        // Needs an Animation component on the same object; without one the indexer below is called
        // on null and throws.
        Animation _anim = animation;
        for (int _i = 0; _i < m_AnimNames.Length; _i++)
        {
            // Animation's string indexer gives null when no state has that name.
            if (_anim[m_AnimNames[_i]] == null)
            {
                Debug.Log(m_AnimNames[_i]);
            }
        }
    }

    /// <summary>
    /// Start this instance.
    /// </summary>
    private void Start()
    {
        Check();
    }
}
