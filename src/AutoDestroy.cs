/*
 * Counts time down by each frame's delta and destroys its GameObject once time drops below zero.
 */
using UnityEngine;

public class AutoDestroy : MonoBehaviour {

    public float time;

    void Update()
    {
        if ((time -= Time.deltaTime) < 0)
        {
            Object.Destroy(gameObject);
        }
    }
}
