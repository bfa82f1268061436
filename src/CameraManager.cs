/*
 * On the 0 key, a coroutine narrows the first camera's field of view by 10 per frame, puts the map
 * camera in front by depth, then widens the second camera from 0 to 100 in the same steps.
 */
using UnityEngine;
using System.Collections;

public class CameraManager : MonoBehaviour {

    public Camera CameraMap;
    public Camera CameraRoom;
    public Camera CameraUI;
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (Input.GetKeyDown(KeyCode.Alpha0))
        {
            StartCoroutine(MoveCamera(CameraRoom, CameraMap));
        }
    }

    IEnumerator MoveCamera(Camera camera1, Camera camera2)
    {
        while (camera1.fieldOfView > 10)
        {
            camera1.fieldOfView -= 10;
            yield return 0;
        }
        camera2.fieldOfView = 0;
        CameraRoom.depth = -2;
        CameraMap.depth = -1;
        while (camera2.fieldOfView < 100)
        {
            camera2.fieldOfView += 10;
            yield return 0;
        }
        camera2.fieldOfView = 100;
    }
}
