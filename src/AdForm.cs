/*
 * Exposes an array of sprites and an Image for the inspector to assign; it adds no behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

public class AdForm : MonoBehaviour 
{
	public Sprite[] ads;
	public Image ad;
}
