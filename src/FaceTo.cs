/*
 * Turns the forward axis toward target every frame, skipping an unassigned or destroyed target.
 */
using UnityEngine;

public class FaceTo : MonoBehaviour {

    public Transform target;

    void Update()
    {
        if (target)
        {
            transform.LookAt(target);
        }
    }

}
