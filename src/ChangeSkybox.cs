/*
 * When NeedLevel ranks above the current performance level, removes the camera's Skybox and clears
 * the camera to the solid color instead. A camera with no Skybox is left unchanged.
 */
using UnityEngine;

public class ChangeSkybox : MonoBehaviour
{
    public PerformanceManager.PerformanceLevel NeedLevel = PerformanceManager.PerformanceLevel.Low;
    public Color32 color = Color.blue;

    void Start()
    {
        if ( NeedLevel>PerformanceManager.Instance.GetCurrentPerFormanceLevel())
        {
            Skybox skybox = this.GetComponent<Skybox>();
            if(skybox != null)
            {                
                Destroy(skybox);
                this.camera.backgroundColor = color;
                this.camera.clearFlags = CameraClearFlags.SolidColor;
            }
        }
    }

}
