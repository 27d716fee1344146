/*
 * Awake sizes the sibling UIWidget to the screen's aspect ratio at a 720 height, scaled by
 * width/referenceWidth.
 */
using UnityEngine;

public class UIWidgetControl : MonoBehaviour
{
    private UIWidget widget;
    public int width = 1280;
    public int height = 720;
    private float referenceWidth = 1280f;

    private void Awake()
    {
        this.widget = base.GetComponent<UIWidget>();
        if (this.widget != null)
        {
            float screenWidth = (((float) Screen.width) / Screen.height) * 720f;
            // For 2340x1080, 2340/1080*720 = 1560, and width 1280 gives a factor of 1, so the
            // width becomes 1560. Height is set only when the width changes.
            int newWidth = Mathf.FloorToInt(screenWidth * (this.width / this.referenceWidth));
            if (newWidth != this.widget.width)
            {
                this.widget.width = newWidth;
                this.widget.height = this.height;
            }
        }
    }

    private void Start()
    {
    }

    private void Update()
    {
    }
}
