/*
 * Waits 0.1 seconds of frame time after each enable, then sends one HitByWeapon message to every
 * listed Animal, flashes the UI and pushes the player camera by a random amount between 0.6 and
 * 0.8. Re-enabling the component resets the timer and arms it again.
 */
using System.Collections.Generic;
using UnityEngine;

public class StungrenadeExplosion : MonoBehaviour
{
    private bool m_NeedNotify;

    private float m_TimeDelta;

    private void OnEnable()
    {
        m_TimeDelta = 0.0f;
        m_NeedNotify = true;
    }

    private void Start()
    {
    }

    private void Update()
    {
        if (m_NeedNotify)
        {
            m_TimeDelta += Time.deltaTime;
            if (m_TimeDelta >= 0.1f)
            {
                List<Animal> _animalsList = ListedUnity<Animal>.List;
                for (int _i = 0; _i < _animalsList.Count; _i++)
                {
                    _animalsList[_i].Notify((int)Animal.MessageID.HitByWeapon, null);
                }

                SingletonUnity<GameInUIManager>.Instance.SetFlashObject();
                SingletonUnity<PlayerCamera>.Instance.ApplyWeaponVelocity(Random.Range(0.6f, 0.8f));
                // Clearing the flag limits the broadcast to one per enable.
                m_NeedNotify = false;
            }
        }
    }
}
