/*
 * Spreads shotgun pellets out from where they start. For each bullet, InitBullets picks a random
 * end point inside a cone along local +z and a travel time. Each Update then moves every bullet
 * toward its end point by the elapsed time divided by that travel time. InitBullets must run
 * before the first Update, because Update reads the arrays it creates. Calling InitBullets again
 * restarts every bullet.
 */
using UnityEngine;
using System;

public class ShotGunBullets : MonoBehaviour
{
    public GameObject[] bullets;
    private float[] m_Timers;
    private float m_CurTime;
    private Vector3[] m_EndPosition;
    private Vector3[] m_OriPosition;
    public float minLen = 0.1f;
    public float maxLen = 0.6f;
    public float angel = 30.0f;

    void Start()
    {
    }

    public void InitBullets(float maxSacle)
    {
        int bulletNum = bullets.Length;
        m_Timers = new float[bulletNum];
        m_OriPosition = new Vector3[bulletNum];
        m_EndPosition = new Vector3[bulletNum];
        for (int i = 0; i < bulletNum; i++)
        {
            m_OriPosition[i] = bullets[i].transform.localPosition;
            m_EndPosition[i] = RandPosition() + m_OriPosition[i];
            // With maxSacle 1, the travel time falls between 1.8 and 2.25 seconds.
            m_Timers[i] = UnityEngine.Random.Range(1.2f, 1.5f) * maxSacle * 1.5f;
        }
        m_CurTime = 0;
    }

    private Vector3 RandPosition()
    {
        float randLen = UnityEngine.Random.Range(0.05f, 0.3f);

        // This is the cone's radius at the chosen depth: with angel 30 and a depth of 0.2, the
        // radius is about 0.115.
        float FowardLen = Mathf.Tan(angel * Mathf.Deg2Rad) * randLen;

        Vector2 RandVec = UnityEngine.Random.insideUnitCircle * FowardLen;

        Vector3 EndPos = Vector3.zero;
        EndPos.z = randLen;
        EndPos.x = RandVec.x;
        EndPos.y = RandVec.y;
        return EndPos;
    }

    void Update()
    {
        UpdateInitBullets();
    }

    void UpdateInitBullets()
    {
        m_CurTime += Time.deltaTime;
        int cnt = bullets.Length;
        for (int i = 0; i < cnt; ++i)
        {
            float fScale = Mathf.Clamp01(m_CurTime / m_Timers[i]);
            bullets[i].transform.localPosition = Vector3.Lerp(m_OriPosition[i], m_EndPosition[i], fScale);
        }
    }
}
