/*
 * Enlarges a background UISprite, or otherwise a UITexture, once in Awake so it covers screens
 * whose aspect differs from the 1280x720 reference size.
 */
using UnityEngine;

public class UIBackGroundControl : MonoBehaviour {
    private float MyScreenW = 1280;
    private float MyScreenH = 720f;

	void Awake () {
	    UISprite m_UISprites = GetComponent<UISprite>();
        if (m_UISprites != null)
        {
            // Height is scaled by (1280/Screen.width)·(Screen.height/720); on 1024x768 a 720-high
            // widget gives 720·1.25·1.0667 = 960.
            float ScreenWScale = MyScreenW / Screen.width * m_UISprites.height;
            int ScreenHScale = Mathf.FloorToInt(ScreenWScale * (Screen.height / MyScreenH));
            if (ScreenHScale != m_UISprites.height)
            {
                // When the result differs, height becomes it plus 10 while width only grows by 10,
                // so the example widget ends at 970 high.
                m_UISprites.height = ScreenHScale + 10;
                m_UISprites.width = m_UISprites.width + 10;
            }
        }
        else
        {
            UITexture m_UITextures = GetComponent<UITexture>();
            if (m_UITextures != null)
            {
                float ScreenWScale = MyScreenW / Screen.width * m_UITextures.height;
                int ScreenHScale = Mathf.FloorToInt(ScreenWScale * (Screen.height / MyScreenH));
                if (ScreenHScale != m_UITextures.height)
                {
                    m_UITextures.height = ScreenHScale + 10;
                    m_UITextures.width = m_UITextures.width + 10;
                }
            }
        }
	}
	void Start () {
	
	}
	void Update () {
	    
	}
}
