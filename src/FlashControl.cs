/*
 * Scrolls the _DecalTex offset left by one unit per second, wrapping from -1 back to 0.
 */
using UnityEngine;

public class FlashControl : MonoBehaviour
{
    private float offset;
    private Material material;

    private void Start()
    {
        // Every renderer sharing this material scrolls with it.
        this.material = base.renderer.sharedMaterial;
    }

    private void Update()
    {
        this.offset -= Time.deltaTime;
        if (this.offset < -1f)
        {
            this.offset = 0f;
        }
        this.material.SetTextureOffset("_DecalTex", new Vector2(this.offset, 0f));
    }
}
