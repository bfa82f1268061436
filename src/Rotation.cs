/*
 * Spins the object about each flagged local axis at m_Speed degrees per second, for example 2
 * degrees in a 0.02 s frame.
 */
using UnityEngine;

public class Rotation : MonoBehaviour
{
	public float m_Speed = 100f;
	public bool isRotateX;
	public bool isRotateY;
	public bool isRotateZ;

	void Update()
	{
		if (isRotateX)
			transform.Rotate(m_Speed * Time.deltaTime, 0, 0);
		if (isRotateY)
			transform.Rotate(0, m_Speed * Time.deltaTime, 0);
		if (isRotateZ)
			transform.Rotate(0, 0, m_Speed * Time.deltaTime);
	}
}
