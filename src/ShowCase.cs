/*
 * In Awake, registers the singleton, caches its own transform and its first child, and hides every
 * enabled Renderer below it.
 */
using UnityEngine;

public class ShowCase : SingletonUnity<ShowCase>
{
    public Transform transform_0;
    public Transform transform_1;

    protected override void Awake()
    {
        base.Awake();
        transform_0 = base.transform;
        if (transform_1 == null)
        {
            // When transform_1 is not set in the Inspector, this needs at least one child.
            transform_1 = base.transform.GetChild(0);
        }
        Renderer[] renderers = base.GetComponentsInChildren<Renderer>();
        if (renderers != null)
        {
            for (int i = 0; i < renderers.Length; i++)
            {
                if (renderers[i].enabled)
                {
                    renderers[i].enabled = false;
                }
            }
        }
    }
}
