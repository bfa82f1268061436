 /*
  * Shows the device's first camera feed as a full-panel background behind a UI panel. If no camera
  * exists, it shows a translated message and returns to the main menu. Otherwise it swaps the
  * RawImage texture for a WebCamTexture and waits until the feed reports its real size. It then
  * sets the AspectRatioFitter, rotates the image a quarter turn and stretches its anchors to cover
  * the panel. The camera is stopped when the object is destroyed.
  */
 using UnityEngine;
using UnityEngine.UI;
using System.Collections;


public class ARBackGround : MonoBehaviour {

    private WebCamTexture cam;
    private Texture defaultBackground;

    public RawImage background;
    public AspectRatioFitter fit;

    private IEnumerator Start()
    {
            WebCamDevice[] devices = WebCamTexture.devices;
        if (devices.Length == 0)
        {
                UIMain.ShowMessage(TranslateNMain.T("ARPANEL_02"));
                OriginalUtil.MainMenuPanelShow();
            yield break;
        }
        //获取摄像头的画面
        defaultBackground = background.texture;
        cam = new WebCamTexture(devices[0].name);
    
        cam.Play();
        background.texture = cam;

        while (cam.width == 16) yield return 0;
        float ratio = (float)cam.width / (float)cam.height;
        fit.aspectRatio = ratio;
        float panelAspect = gameObject.GetComponent<RectTransform>().rect.size.x / gameObject.GetComponent<RectTransform>().rect.size.y;
        background.rectTransform.localEulerAngles = new Vector3(0, 0, -90);

        if (panelAspect > ratio)
        {
            LogManager.DebugLog("ifhappened");
            fit.aspectMode = AspectRatioFitter.AspectMode.HeightControlsWidth;
        }
        else
        {
            fit.aspectMode = AspectRatioFitter.AspectMode.WidthControlsHeight;
            LogManager.DebugLog("ifhappened");
        
        }
        fit.enabled = true;
        // The anchors give the rotated image the panel's swapped size: for panelAspect 0.5,
        // y_value = 0.25 and x_value = 1, so anchors run from (-0.5, 0.25) to (1.5, 0.75), twice
        // the panel width by half its height, which covers the panel once turned by -90 degrees.
        float y_value = panelAspect / 2f;
        float x_value = 1f / (panelAspect) / 2f;
        background.rectTransform.anchorMin = new Vector2(0.5f - x_value, 0.5f - y_value);
        background.rectTransform.anchorMax = new Vector2(0.5f + x_value, 0.5f + y_value);
    }

    private void OnDestroy()
    {
        if (cam)
        {
            cam.Stop();
        }
    }
}
