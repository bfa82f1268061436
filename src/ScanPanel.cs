/*
 * Scans QR codes with the first camera and, for codes made by QRForm, sends a follow request. Show
 * opens the panel only when PlatformMain grants scan permission, and stores qrlevel so Cancel
 * knows where to return. Start plays a WebCamTexture and runs CheckQRCode, which waits for the
 * camera's real size and fits the preview to the screen. It then decodes a centred square every
 * 0.1 seconds. Payloads are Base64 of UTF-8 text.
 */
using System;
using System.Text;
using UnityEngine;
using LuaFramework;
using System.Collections;
using UnityEngine.UI;
using ZXing;


public class ScanPanel : MonoBehaviour
{
    public RawImage cameraImg;

    public Button cancelBtn;

    WebCamTexture texture;

    RectInt scanRect;


    private BarcodeReader m_barcodeReader = new BarcodeReader();

    private static int qrlevel;
    public static void Show(int qrlv)
    {
        PlatformMain.CheckPermission(PlatformMain.PermissionType.Scan, (m) =>
        {
            if (m)
            {
                UIMain.ShowPanel("ScanPanel");
            }

            else
            {
                UIMain.ShowMessage(TranslateNMain.T("SCAN_01"));
            }
        });

        
        qrlevel = qrlv;
    }
    
    void Start()
    {
        WebCamDevice[] devices =  WebCamTexture.devices;
        if (devices.Length == 0)
        {
		    UIMain.ShowMessage(TranslateNMain.T("SCAN_02"));
	        // With no camera the panel closes at once, before the cancel listener is added.
	        Cancel();
            return;
        }

        cancelBtn.onClick.AddListener(Cancel);
        string devicename = devices[0].name;
        texture = new WebCamTexture(devicename);
        texture.Play();
        cameraImg.texture = texture;
        print("w-t:"+texture.width);
        print("h-t:" + texture.height);
        StartCoroutine(CheckQRCode());
    }


    void OnDestroy()
    {
        if (texture)
        {
            texture.Stop();
        }
    }


    IEnumerator CheckQRCode()
    {
        // WebCamTexture reports a 16-pixel width until the first frame arrives, so sizes are only
        // read after that.
        while (texture.width == 16)
        {
            yield return 0;
        }

        RectTransform rect = cameraImg.GetComponent<RectTransform>();
        print("w-t:" + texture.width);
        print("h-t:" + texture.height);
        float screenAspect = (float) Screen.width / Screen.height;
        // Height over width treats the camera image as turned 90° to the screen.
        float cameraAspect = (float)texture.height / texture.width; 
        
        // Example: a 1080×1920 screen gives 0.5625 and a 1280×720 camera gives 0.5625. That picks
        // 1280/1920 ≈ 0.667, so the preview becomes 1920×1080.
        float k = screenAspect > cameraAspect ? (float) texture.height / Screen.width : (float) texture.width / Screen.height;

        rect.sizeDelta = new Vector2(texture.width / k, texture.height / k);

        // 800 screen pixels map to texture pixels. With k ≈ 0.667 the square is 533, centred at
        // x=(720-533)/2=93 and y=(1280-533)/2=373.
        scanRect.width = scanRect.height = Mathf.RoundToInt(800 * k);
        scanRect.x = (texture.height - scanRect.width) / 2;
        scanRect.y = (texture.width - scanRect.height) / 2;

        while (true)
        {
            yield return new WaitForSeconds(0.1f);
            Color32[] cols = new Color32[scanRect.width * scanRect.height];

            
            for (int i = 0; i < scanRect.height; i++)
            {
                for (int j = 0; j < scanRect.width; j++)
                {
                    // GetPixel takes texture x first, so row i runs along the texture's x axis.
                    // This matches the swapped axes of scanRect.
                    cols[i * scanRect.width + j]
                        = texture.GetPixel(scanRect.y + i, scanRect.x + j);
                }
            }
            var result = m_barcodeReader.Decode(cols, scanRect.width, scanRect.height);
            if (result != null)
            {
                string text  = null;
                try
                {
                    // Text that is not Base64 throws, is logged, and scanning goes on.
                    text  = Encoding.UTF8.GetString(Convert.FromBase64String(result.Text));
                }
                catch
                {
                    LogManager.DebugLog("Not App Code:" + result.Text);
                    continue;
                }
                // The uid is the decoded text with "AddFollower" removed. Scanning stops once the
                // follow is sent; the response closes the panel.
                if (text.StartsWith("AddFollower"))
                {
                    ServerMain.Send<Users_FollowResponse>(new Users_FollowRequest() {to_uid  = text.Replace("AddFollower",""), uid = ServerMain.auth.uid}, response =>
                    {
                        UIMain.ShowMessage(TranslateNMain.T("SCAN_03"));
                        Cancel();
                        
                    });
                    yield break;
                }
            }
        }

    }


    /// <summary>
    /// Called from the cancel button, when there is no camera, and after a follow succeeds. qrlevel
    /// 2 returns to the friend UI, and any other value shows the main menu.
    /// </summary>
    void Cancel()
    {
	    UIMain.ClosePanel(gameObject);
	    if (qrlevel==2)
	    {
		    Util.CallMethod("EventManager", "Brocast", "UI_ACTIVE", "friend");
	    }
	    else
	    {
		    OriginalUtil.MainMenuPanelShow();
	    }
        
        
        
    }
}
