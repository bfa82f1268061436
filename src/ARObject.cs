/*
 * Shows the first pet's avatar and tilts it with the device's gravity vector. Pinch, mouse scroll
 * and drag move or scale it. Pinch and scroll both go through ScaleObject, and drag offsets are
 * converted into reference-layout units.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ARObject : MonoBehaviour, IScrollHandler, IDragHandler
{
    Vector3 initialScale;
    Gyroscope gyro;
    public GameObject item;
    SiteRoomData room;

    void Awake()
    {
        initialScale = transform.localScale;
    }

    void Start()
    {
        Input.gyro.enabled = true;
        ResMain.LoadPetAvatar(DataMain.userInfo.pets[0].breed, item, 0);
    }

    void Update()
    {
        // Upright gravity (0,-1) gives atan2 -90° plus 90, so the angle is 0. Tilting the device
        // turns the object to stay level.
        transform.eulerAngles = new Vector3(0, 0, Mathf.Atan2(Input.gyro.gravity.y, Input.gyro.gravity.x) * Mathf.Rad2Deg+90);
    
		if(Input.touchCount == 2)
		{
            float dis = Vector2.Distance(Input.touches[0].position, Input.touches[1].position);
			// A zero scaleDis marks the first frame of a pinch, which only records the distance.
			// Spreading the fingers makes scaleDis - dis negative, and the object grows.
			if(scaleDis != 0)
			{
				ScaleObject(scaleDis - dis);
			}
			scaleDis = dis;
		}
		else
		{
			scaleDis = 0;
		}
    }
	float scaleDis=0;

    void ScaleObject(float d)
    {
        // 100 pixels of pinch or scroll change the scale by 1, clamped to 0.25–10. For example, d
        // -50 on scale 1 gives 1.5.
        float newScale = Mathf.Clamp(transform.localScale.x - d / 100, 0.25f, 10);
        transform.localScale = Vector3.one * newScale;
    }
    public void OnScroll(PointerEventData eventData)
    {
        ScaleObject(eventData.scrollDelta.y);
    }

    public void OnDrag(PointerEventData eventData)
    {
        Vector2 delta = eventData.delta;
        float aspect = 1f * Screen.width / Screen.height;
        float targetAspect = 9 / 16f;
        // Converts screen pixels to a 1080x1920 layout. A 1440x2560 screen has aspect 0.5625,
        // which is not wider, so scale is 1440/1080 ≈ 1.333.
        float scale = aspect > targetAspect ? 1f * Screen.height / 1920 : 1f * Screen.width / 1080;
        transform.localPosition += (Vector3)delta / scale;
    }
}
