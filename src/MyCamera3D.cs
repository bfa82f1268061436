using UnityEngine;

public class MyCamera3D : MonoBehaviour {

	public static RenderTexture Layer;
	void Start () {
		// Sized to the screen when Start runs, so later resolution changes are not reflected in
		// it.
		// The texture of an earlier start is released first.
		Destroy(Layer);
		Layer = new RenderTexture(Screen.width, Screen.height, 1, RenderTextureFormat.ARGBHalf);
		Layer.anisoLevel = 1;

		//相机渲染到Layer纹理
		GetComponent<Camera>().targetTexture = Layer;
	}
}
