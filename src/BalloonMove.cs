/*
 * Loops a UI image upward: value grows at speed per second, wraps at 5, and sets the height to
 * value*100.
 */
using UnityEngine;
using UnityEngine.UI;

public class BalloonMove : MonoBehaviour {

    public float value;
    public float speed;

    public void Update()
    {
        value += Time.deltaTime * speed;

        if (value > 5)
        {
            value -= 5;
        }

        transform.localPosition = Vector3.up * value * 100;

        // Alpha rises 0→1 over the first unit and falls back to 0 over the last. For example,
        // value 4.5 gives alpha 0.5 at height 450.
        float a = value < 1.0f ? value : 5.0f - value;

        GetComponent<Image>().color = new Color() { r = 1, g = 1, b = 1, a = a };

    }

}
