/*
 * Hides its GameObject time seconds after each enable. OnEnable restarts the countdown t, so each
 * reactivation waits the full time again.
 */
using UnityEngine;

public class AutoHide : MonoBehaviour {

    public float time;
    float t;

    void Update()
    {
        if ((t -= Time.deltaTime) < 0)
        {
            gameObject.SetActive(false);
        }
    }

    void OnEnable()
    {
        t = time;
    }

}
