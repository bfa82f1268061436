using UnityEngine;

public class GryoObj : MonoBehaviour {

    public float delta;
    private Vector3 euler;

    void Start()
    {
        Input.gyro.enabled = true;
        euler = transform.eulerAngles;

    }

    void Update()
    {
        // Gyro steering is paused entirely while novice mode is on.
        if (NoviceApproachManager.IsNovice)
        {
            return;
        }
        Vector3 right = Input.gyro.attitude * Vector3.down;
        Vector3 forward = Input.gyro.attitude * Vector3.forward;

        // Heading comes from the device attitude. Only yaw changes; x and z keep their values
        // from Start.
        float angle = Mathf.Atan2(right.y + forward.y, right.x + forward.x);
        euler.y = (-angle * Mathf.Rad2Deg) - delta;
        transform.eulerAngles = euler;
    }

}
