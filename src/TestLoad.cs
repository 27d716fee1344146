/*
 * Frees unused assets on start, then loads sceneName when the right half of the screen is clicked
 * in the Windows editor or when the first touch ends there on Android; other platforms ignore
 * input.
 */
using UnityEngine;

public class TestLoad : MonoBehaviour
{
    public string sceneName = string.Empty;

    private void Start()
    {
        Resources.UnloadUnusedAssets();
    }

    private void Update()
    {
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            if (Input.GetMouseButtonDown(0))
            {
                if (Input.mousePosition.x > Screen.width * 0.5f)
                {
                    Application.LoadLevel(sceneName);
                }
            }
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            if (Input.touchCount > 0)
            {
                if (Input.touches[0].position.x > Screen.width * 0.5f)
                {
                    // Waiting for Ended fires the load once, on release, rather than every frame
                    // the finger is down.
                    if (Input.touches[0].phase == TouchPhase.Ended)
                    {
                        Application.LoadLevel(sceneName);
                    }
                }
            }
        }
    }
}
