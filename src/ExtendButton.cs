/*
 * Grows the box collider of this NGUI widget by ExtendScale, so the button reacts to a larger
 * area. Start applies it once and Update reapplies it each frame. With isOnlyOnce set during play,
 * the component disables itself after the fifth application.
 */
using UnityEngine;

public class ExtendButton : MonoBehaviour
{
    public Vector2 ExtendScale = Vector2.one;

    public bool isOnlyOnce = true;

    private int updateCount;

    private void Awake()
    {
        this.updateCount = 0;
        UIWidget component = base.GetComponent<UIWidget>();
        if (component != null)
        {
            // Automatic resizing is turned off so NGUI does not fit the collider back to the
            // widget size.
            component.autoResizeBoxCollider = false;
        }
    }

    private void Start()
    {
        this.Update();
    }

    private void Update()
    {
        NGUITools.ExtendWidgetCollider(base.gameObject, this.ExtendScale);
        this.updateCount++;
        if (this.isOnlyOnce && Application.isPlaying && this.updateCount > 4)
        {
            base.enabled = false;
        }
    }

}
