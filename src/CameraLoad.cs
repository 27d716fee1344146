using UnityEngine;

public class CameraLoad : MonoBehaviour
{
    public CameraLoad()
    {
        
    }

}
