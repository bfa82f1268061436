/*
 * Publishes Time.time as the global shader float unityTime after each frame's updates.
 */
using UnityEngine;

public class TCP2_ShaderUpdateUnityTime : MonoBehaviour
{
	void LateUpdate()
	{
		Shader.SetGlobalFloat("unityTime", Time.time);
	}
}
