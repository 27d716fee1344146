/*
 * Spins about the local forward axis at 300 degrees per second times (elapsed seconds + 1)
 * squared.
 */
using UnityEngine;

public class RotationBullet : MonoBehaviour
{
    float m_time = 0;

    float m_rotationSpeed = 300;

    void Start()
    {
        m_time = 0;
    }

    void Update()
    {
        m_time += Time.deltaTime;
        transform.Rotate(Vector3.forward * m_rotationSpeed * RealTime.deltaTime * (m_time + 1) * (m_time + 1));
    }
}
