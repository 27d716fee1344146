// Stand-in for the standard-assets image effect MotionBlur: keeps the blur amount the camera code
// sets; nothing is drawn.
using UnityEngine;

public class MotionBlur : MonoBehaviour
{
    public float blurAmount = 0.8f;
}
