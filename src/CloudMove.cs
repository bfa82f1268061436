/*
 * Slides an object along local x toward end at speed units per second, then snaps it back to
 * start.
 */
using UnityEngine;

public class CloudMove : MonoBehaviour
{

    public float start;
    public float end;
    public float speed;

    void Update()
    {

        if (transform.localPosition.x > end)
        {
            // The step is capped by the remaining distance so x lands exactly on end. For example,
            // x 90, end 100 and step 15 move it by 10.
            transform.localPosition += Vector3.left * Mathf.Min(speed * Time.deltaTime, transform.localPosition.x - end);
            return;
        }

        if (transform.localPosition.x < end)
        {
            transform.localPosition += Vector3.right * Mathf.Min(speed * Time.deltaTime, end - transform.localPosition.x);
            return;
        }

        // Reached only when x equals end. This constructor also sets z to 0.
        transform.localPosition = new Vector3(start, transform.localPosition.y);
    }
}
