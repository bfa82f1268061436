/*
 * A sticker that can be moved, resized and rotated through two Dragger components. Dragging the
 * sticker moves it. Dragging the scale handle moves a tracked corner point, and the border's size
 * and angle are rebuilt from that point. ShowButtons hides the controls of every other sticker in
 * the panel's list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ARsticker : MonoBehaviour
{
    public Image itemImage;
    public Dragger scaleDrag;
    public RectTransform borderTr;
    public Image border;
    public GameObject buttons;
    Dragger self;
    Vector2 corner;
    

    // Start is called before the first frame update
    void Start()
    {
        self = GetComponent<Dragger>();
        self.onDrag.AddListener(OnSelfDrag);
        scaleDrag.onDrag.AddListener(OnScaleDrag);
        // The corner starts at the border's lower-right corner relative to its centre. For
        // example, size 200x200 gives (100,-100).
        corner = new Vector2(borderTr.sizeDelta.x, -borderTr.sizeDelta.y) / 2;
    }

    void OnSelfDrag(Vector2 delta)
    {
        transform.localPosition += (Vector3)delta;
    }

    void OnScaleDrag(Vector2 delta)
    {
        corner += delta;
        // Keeps the drag direction but clamps the corner's distance from the centre to 150–500.
        var newPos = corner.normalized * Mathf.Clamp(corner.magnitude, 150, 500);
        // A half-diagonal r becomes a square side of r/cos45°, so r 150 gives about 212. The +45
        // makes the starting corner (100,-100) map to angle 0.
        borderTr.sizeDelta = Vector2.one * newPos.magnitude / Mathf.Cos(45 * Mathf.Deg2Rad);
        borderTr.localEulerAngles = new Vector3(0, 0, Mathf.Atan2(newPos.y, newPos.x) * Mathf.Rad2Deg + 45);
    }

    public void flipIt()
    {
        Vector2 scale = itemImage.transform.localScale;
        scale.x *= -1;
        itemImage.transform.localScale = scale;
    }

    public void destroyThis()
    {
        List<ARsticker> stickerList = transform.parent.GetComponent<ARPanel>().stickerList;
        for (int i = 0; i < stickerList.Count; i++)
        {
            if (stickerList[i] == this)
            {
                stickerList.Remove(this);
            }
        }
        Destroy(gameObject);
    }
    public void ShowButtons()
    {
        border.enabled = true;
        buttons.SetActive(true);
        foreach (ARsticker a in transform.parent.GetComponent<ARPanel>().stickerList)
        {
            if (a != this)
            {
                a.HideButtons();
            }
        }
    }

    public void HideButtons()
    {
        border.enabled = false;
        buttons.SetActive(false);
    }

}
