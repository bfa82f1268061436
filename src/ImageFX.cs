/*
 * Plays a sprite sequence on the attached Image, picking the frame from elapsed time. After
 * totalTime it either destroys the object or loops back.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class ImageFX : MonoBehaviour {
	public enum Type {
		once,
		loop
	}
	public Sprite[] sprites;
	public float totalTime;
	public Type type;
	public int loopIdx;
	
	private float time;
	private Image img;

	private void Start () {
		img = GetComponent<Image>();
		Update();
	}

	private void Update () {
		time += Time.deltaTime;
		var idx = Mathf.Min(sprites.Length - 1,
			Mathf.FloorToInt(time/totalTime*sprites.Length));
		img.sprite = sprites[idx];
		var rect = img.GetComponent<RectTransform>();
		// Only point-anchored images resize to the sprite's size; stretched ones keep their layout
		// size.
		if(rect.anchorMax == rect.anchorMin) {
			img.SetNativeSize();
		}
		if(time > totalTime) {
			switch(type) {
				case Type.loop:
					// Rewinds to frame loopIdx. For example, with 10 sprites, totalTime 1 and
					// loopIdx 4, time 1.02 becomes 0.42, which gives frame 4.
					time -= totalTime * (sprites.Length - loopIdx) / sprites.Length;
					break;
				case Type.once:
					Destroy(gameObject);
					break;
			}
		}
	}
	
}
