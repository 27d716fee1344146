using UnityEngine;

public class MatrixT : MonoBehaviour {

	public GameObject debugObject;
	// Use this for initialization
	void Start () {
		//测试网上的方法转换为shader，验证固定管线矩阵变换过程
	    Matrix4x4 projMatrix =  GL.GetGPUProjectionMatrix(Camera.main.projectionMatrix, false);
		Matrix4x4 viewMatrix = Camera.main.worldToCameraMatrix;
		Matrix4x4 worldMatrix = debugObject.renderer.localToWorldMatrix;
		// Multiplication order applies world, then view, then projection; swapping them gives a
		// wrong result. Computed once in Start, so later camera or object moves are not reflected.
		Matrix4x4 mvpMatrix = projMatrix*viewMatrix*worldMatrix;
		
		debugObject.renderer.material.SetMatrix("_MATRIX_MVP",mvpMatrix);
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
