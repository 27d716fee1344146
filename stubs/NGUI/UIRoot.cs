// Stand-in for NGUI's UIRoot: scales the UI so that the screen is manualHeight units tall.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    public int manualHeight = 720;

    void Start()
    {
        Update();
    }

    void Update()
    {
        if (manualHeight > 0)
        {
            float size = 2f / manualHeight;
            Vector3 scale = transform.localScale;
            if (scale.x != size || scale.y != size || scale.z != size)
            {
                transform.localScale = new Vector3(size, size, size);
            }
        }
    }
}
