/*
 * Frees unused assets and forces a garbage collection on start, then loads GameManger's ScenceName
 * on any touch or left click.
 */
using UnityEngine;

public class TestLoadS : MonoBehaviour
{
    private int m_i;

    private void Start()
    {
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

    private void Update()
    {
        m_i++;
        if (Input.touchCount > 0 || Input.GetMouseButtonDown(0))
        {
            Application.LoadLevel(SingletonDontDestoryUnity<GameManger>.Instance.ScenceName);
        }
    }
}
