// Stand-in for NGUI's UIAnchor: each frame while enabled, puts the object at the centre of the
// screen of the camera that draws its layer, moved by relativeOffset times the screen size.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
    public Vector2 relativeOffset = Vector2.zero;

    Camera mCamera;

    void Update()
    {
        if (mCamera == null || !mCamera.gameObject.activeInHierarchy)
        {
            mCamera = NGUITools.FindCameraForLayer(gameObject.layer);
        }
        if (mCamera == null)
        {
            return;
        }
        Transform t = transform;
        Vector3 screen = new Vector3(mCamera.pixelWidth * (0.5f + relativeOffset.x), mCamera.pixelHeight * (0.5f + relativeOffset.y), 0f);
        // The point keeps the object's current distance from the camera.
        screen.z = mCamera.WorldToScreenPoint(t.position).z;
        Vector3 world = mCamera.ScreenToWorldPoint(screen);
        Vector3 local = t.parent != null ? t.parent.InverseTransformPoint(world) : world;
        local.z = t.localPosition.z;
        if (local != t.localPosition)
        {
            t.localPosition = local;
        }
    }
}
