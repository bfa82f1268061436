/*
 * Cross-fades the target's Animator when this object's Toggle changes: on shrinks, off expands.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlusButton : MonoBehaviour {
	public Transform target;
	// Use this for initialization
	void Start () {
		GetComponent<Toggle>().onValueChanged.AddListener(HandleButtons);
	}
	
	void HandleButtons(bool state) {
		target.GetComponent<Animator>().CrossFade(
			state ? "ButtonShrinkAnimation" : "ButtonExpandAnimation",
			0.2f);
	}
}
