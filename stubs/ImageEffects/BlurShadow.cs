// Stand-in for the BlurShadow image effect on the shadow camera: only added; nothing is drawn.
using UnityEngine;

public class BlurShadow : MonoBehaviour
{
}
