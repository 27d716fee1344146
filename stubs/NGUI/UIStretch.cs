// Stand-in for NGUI's UIStretch: keeps the size relative to the screen that TweenStretch tweens.
using UnityEngine;

public class UIStretch : MonoBehaviour
{
    public Vector2 relativeSize = Vector2.one;
}
