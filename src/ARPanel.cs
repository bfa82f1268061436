/*
 * Shows the camera feed under a frame overlay and stickers, and saves the composed screen to the
 * album. Show asks for camera permission before opening the panel. Start opens the first camera,
 * waits for real frame sizes, then fits the rotated feed to the panel. Item buttons call addItem
 * and ChangeFrame. CaptureIt hides controls, waits for rendering to finish and saves a centred
 * crop of the screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ARPanel : MonoBehaviour
{
    WebCamTexture cam;
    Texture defaultBackground;
    public RawImage background;
    public AspectRatioFitter fit;
    public Button closeBtn;
    public GameObject sticker;
    Texture2D texture;
    /// <summary>
    /// Holds every sticker made by addItem. Stickers also read this list to hide each other's
    /// buttons and remove themselves.
    /// </summary>
    public List<ARsticker> stickerList = new List<ARsticker>();
    bool stickerMenuBool = true;

    public Button captureBtn;
    /// <summary>
    /// Controls that are switched off while the screenshot is read, so they are left out of the
    /// saved image.
    /// </summary>
    public GameObject hideObjects;
    public Image ARFrame;
    public Button changeCamera;
    /// <summary>
    /// False while devices[0] plays, true after ChangeCamera switches to devices[1].
    /// </summary>
    bool frontface = false;

    public static void Show()
    {
        PlatformMain.CheckPermission(PlatformMain.PermissionType.Camera, m => 
        {
            if (m)
            {
                UIMain.ShowPanel("ARPanel", false);
            }
            else
            {
                UIMain.ShowMessage(TranslateNMain.T("ARPANEL_01"));
            }
        });
    }


    IEnumerator Start()
    {
        changeCamera.onClick.AddListener(ChangeCamera);
        captureBtn.onClick.AddListener(() => { StartCoroutine(CaptureIt()); });
        WebCamDevice[] devices = WebCamTexture.devices;
        // With no camera the panel returns to the main menu before the close button or feed is set
        // up.
        if (devices.Length == 0)
        {
            UIMain.ShowMessage(TranslateNMain.T("ARPANEL_02"));
            OriginalUtil.MainMenuPanelShow();
            yield break;
        }
        closeBtn.onClick.AddListener(() =>
        {
            OriginalUtil.MainMenuPanelShow();
        });

        defaultBackground = background.texture;
        cam = new WebCamTexture(devices[0].name);
        cam.Play();
        background.texture = cam;
        while (cam.width == 16) yield return 0;
        // A WebCamTexture reports a 16 pixel width until its first frame arrives. The loop above
        // waits for that frame so the aspect ratio uses the real size.
        float cameraAspect = (float)cam.width / cam.height; //相机宽高比
        fit.aspectRatio = cameraAspect; //与相机画面保持一致
        float panelAspect = gameObject.GetComponent<RectTransform>().rect.size.x / gameObject.GetComponent<RectTransform>().rect.size.y; //屏幕宽高比
        // The feed is turned a quarter turn, so its width on screen runs along the panel's height.
        background.GetComponent<RectTransform>().localEulerAngles = new Vector3(0, 0, -90);

        if (panelAspect > cameraAspect)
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
        // Anchors use the swapped ratio because of the rotation, e.g. panelAspect 0.5625 gives x
        // anchors 0.5±0.889 and y anchors 0.5±0.281.
        float sizeX = (panelAspect) / 2;
        float sizeY = (1 / panelAspect) / 2;
        background.rectTransform.anchorMin = new Vector2(0.5f - sizeY, 0.5f - sizeX);
        background.rectTransform.anchorMax = new Vector2(0.5f + sizeY, 0.5f + sizeX);

    }
    IEnumerator CaptureIt()
    {
        // Sticker borders and buttons are hidden too. Afterwards only hideObjects comes back, and
        // the sticker buttons stay hidden.
        hideObjects.SetActive(false);
        foreach (ARsticker a in stickerList)
        {
            a.HideButtons();
        }
        // The screen is read only after this frame has finished rendering, so the hidden controls
        // are already gone from it.
        yield return new WaitForEndOfFrame();
        //当宽高比小于等于16：9时用屏幕高度计算缩放比
        var aspect = 1f * Screen.width / Screen.height;
        var targetAspect = 9 / 16f;
        var scale = aspect > targetAspect ? 1f * Screen.height / 1920 : 1f * Screen.width / 1080;
        // The crop is 1080x1680 in reference units. On a 1080x1920 screen the scale is 1, so
        // exactly 1080x1680 pixels are read.
        Vector2 cropSize = new Vector2(1080,1680) * scale;

        float statusBarHeight = 120 * (aspect > targetAspect ? 1f * Screen.height / 1920 : 1f * Screen.width / 1080);

        var cropWidth = Mathf.RoundToInt(cropSize.x);
        var cropHeight = Mathf.RoundToInt(cropSize.y);
        var texture = new Texture2D(cropWidth, cropHeight, TextureFormat.RGB24, true);
        // The rectangle is centred, then raised by the status bar height. At 1080x1920 it starts
        // at x 0 and y (1920-1680)/2+120 = 240.
        texture.ReadPixels(new Rect((Screen.width - cropWidth) / 2, (Screen.height - cropHeight) / 2 + statusBarHeight, cropWidth, cropHeight), 0, 0, true);
        texture.Apply();
        AlbumManager.Instance.SaveToPhoto(texture);
        hideObjects.SetActive(true);
    }
    private void OnDestroy()
    {
        // Stops the camera when the panel is destroyed, releasing the device.
        if (cam)
            cam.Stop();
    }

    /// <summary>
    /// Clones the sticker template. Borders and buttons of all earlier stickers are hidden first.
    /// </summary>
    public void addItem(Sprite img)
    {
        foreach (ARsticker a in stickerList)
        {
            a.HideButtons();
        }
        ARsticker newSticker = GameObjectExtern.Copy(sticker).GetComponent<ARsticker>();
        stickerList.Add(newSticker);
        newSticker.itemImage.sprite = img;
    }

    public void ChangeFrame(Sprite img)
    {
        ARFrame.sprite = img;
    }

    /// <summary>
    /// Switches between devices[0] and devices[1]. Each switch adds a half turn and flips y, which
    /// together mirror the picture left to right. Two switches restore the original.
    /// </summary>
    public void ChangeCamera()
    {
        // The camera playing now is released before the other one opens.
        if (cam)
            cam.Stop();
        WebCamDevice[] devices;
        if(frontface)
        {
            devices = WebCamTexture.devices;
            defaultBackground = background.texture;
            cam = new WebCamTexture(devices[0].name);
            cam.Play();
            background.texture = cam;
            background.transform.localRotation *= Quaternion.Euler(0, 0, 180);
            background.transform.localScale = new Vector3(background.transform.localScale.x, -background.transform.localScale.y, background.transform.localScale.z);
            frontface = false;

        }
        else{
            devices = WebCamTexture.devices;
            defaultBackground = background.texture;
            cam = new WebCamTexture(devices[1].name);
            cam.Play();
            background.texture = cam;
            background.transform.localRotation *= Quaternion.Euler(0, 0, 180);
            background.transform.localScale = new Vector3(background.transform.localScale.x, -background.transform.localScale.y, background.transform.localScale.z);
            frontface = true;
        }
    }
}
