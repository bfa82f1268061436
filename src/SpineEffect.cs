/*
 * Renders the child camera into a depthless RenderTexture sized from sizeDelta (truncated to whole
 * pixels), shows it in the RawImage, and destroys it along with the component.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpineEffect :MonoBehaviour
{
    private void Start()
    {
        RawImage rawImage = GetComponent<RawImage>();
        RectTransform rectTransform = GetComponent<RectTransform>();
        RenderTexture rt = new RenderTexture((int)rectTransform.sizeDelta.x, (int)rectTransform.sizeDelta.y, 0);
        GetComponentInChildren<Camera>().targetTexture = rt;
        rawImage.texture = rt;
    }

    private void OnDestroy()
    {
        Destroy(GetComponent<RawImage>().texture);
    }
}
