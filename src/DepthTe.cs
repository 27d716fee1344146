/*
 * Turns on the main camera's depth texture and draws each rendered frame through mat.
 */
using UnityEngine;

public class DepthTe : MonoBehaviour {

	public Material mat;

	void OnRenderImage(RenderTexture source, RenderTexture destination){  

		Graphics.Blit(source,destination,mat);

	} 

	// Use this for initialization
	void Start () {
	
		Camera.mainCamera.depthTextureMode =DepthTextureMode.Depth;

	}
}
