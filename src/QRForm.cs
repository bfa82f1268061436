/*
 * Shows a QR code form and lets the user save it as a screenshot to the photo album. The static
 * Show overloads store the type, payload text and optional star location before UIMain.ShowForm
 * creates the form, and Start reads them back. Per type, Start sets texts and prefixes the
 * payload, then Base64-encodes its UTF-8 bytes and renders it with ZXing into a 1024×1024 texture.
 * The two star location types first repoint saveTr and m_QRCode into starlocationObj, so rendering
 * and saving use that layout.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using LuaFramework;
using UnityEngine;
using UnityEngine.UI;
using ZXing;

public class QRForm : MonoBehaviour
{

    public RectTransform saveTr;
    public RectTransform saveTr2;
    public Button saveBtn;
    public Button shareCycle;
    public Button shareFriend;
    public Button skipshareBtn;
    public Button backBtn;
    public RawImage m_QRCode;
    public Text desTxt;
    public Text desTxt2;
    public enum Type
    {
        Unknow = 0,
        addfollower = 1,
        StarCoreRoom = 2,
        StarLocationBegin = 3,
        StarLocationEnd =4
    }

    /// <summary>
    /// Static so Show can set them before the instance exists. Every QRForm shares them, so a
    /// second Show before Start runs overwrites the first.
    /// </summary>
    static string codeStr;
    static Type type;
    /// <summary>
    /// Seconds left in the StarLocationBegin countdown. The first tick shows 28, and the 29th tick
    /// reaches 0.
    /// </summary>
    public int cdnumb = 29;

    public static GameObject Show(Type type, string words)
    {
        codeStr = words;
        QRForm.type = type;
        return UIMain.ShowForm("QRForm");
    }

    /// <summary>
    /// Same as the overload above, but it also stores starloc for the star location cases in Start.
    /// It does not return the form.
    /// </summary>
    public static void Show(Type type, string words,StarLocationInfo sl)
    {
        starloc = sl;
        codeStr = words;
        QRForm.type = type;
        UIMain.ShowForm("QRForm");
    }

    private void Start()
    {
        shareCycle.onClick.AddListener(ShareWxCircle);
        shareFriend.onClick.AddListener(ShareWxFriend);
        saveBtn.onClick.AddListener(SaveToAlbum);
        skipshareBtn.onClick.AddListener(skipshare);
        backBtn.onClick.AddListener(() =>
        {
            UIMain.CloseForm(gameObject);
        });

        // A type with no case, such as Unknow, keeps the payload unprefixed and the default texts.
        switch (type)
        {
            case Type.StarCoreRoom:
                desTxt2.text = TranslateNMain.T("QRFORM_01");
                // For example, words "123" becomes "StarCoreRoom123" before encoding. ScanPanel
                // only acts on the "AddFollower" prefix.
                codeStr = "StarCoreRoom" + codeStr;
                saveBtn.gameObject.SetActive(false);
                shareCycle.gameObject.SetActive(false);
                shareFriend.gameObject.SetActive(false);
                break;
            case Type.addfollower:
                desTxt2.text = TranslateNMain.T("QRFORM_02");
                codeStr = "AddFollower" + codeStr;
                title = TranslateNMain.T("PERSONALINFOFORM_06");
                des = TranslateNMain.T("PERSONALINFOFORM_07") + ServerMain.auth.uid;
                break;
            case Type.StarLocationBegin:
                saveTr.gameObject.SetActive(false);
                starlocationObj.SetActive(true);
                // From here on, ShowQRCode draws into coderaw and SaveToAlbum picks this panel
                // when it is active.
                saveTr = starlocationObj.transform.Find("StarLocation").GetComponent<RectTransform>();
                m_QRCode = starlocationObj.transform.Find("StarLocation").Find("coderaw").GetComponent<RawImage>();
                // ToString("000") pads the rank to three digits, so rank 7 shows as "007".
                starlocationObj.transform.Find("StarLocation").Find("des1").GetComponent<Text>().text =
                    TranslateNMain.T("QRFORM_03") + DataMain.userInfo.location.city +
                    starloc.rank.ToString("000") + TranslateNMain.T("QRFORM_04");
                starlocationObj.transform.Find("StarLocation").Find("des2").GetComponent<Text>().text =
                    DataMain.userInfo.uid;
                // Reads the first pet, so the user needs at least one.
                ResMain.LoadPetAvatar(DataMain.userInfo.pets[0].breed, petpostion,0);
                petpostion.transform.localScale = new Vector3(0.66f,0.66f,0.66f);
                desTxt.text = TranslateNMain.T("QRFORM_05");
                
                codeStr = "AddFollower" + codeStr;
                // A delay of 0 runs countdown at once, then every second.
                InvokeRepeating("countdown", 0, 1);
                title =TranslateNMain.T("QRFORM_03") + DataMain.userInfo.location.city + starloc.rank.ToString("000") +
                       TranslateNMain.T("QRFORM_06");
                des = TranslateNMain.T("QRFORM_03") + DataMain.userInfo.location.city + starloc.rank.ToString("000") +
                      TranslateNMain.T("QRFORM_06");
                break;
            case Type.StarLocationEnd:
                
                saveTr.gameObject.SetActive(false);
                starlocationObj.SetActive(true);
                
                saveTr = starlocationObj.transform.Find("StarLocation").GetComponent<RectTransform>();
                m_QRCode = starlocationObj.transform.Find("StarLocation").Find("coderaw").GetComponent<RawImage>();
                starlocationObj.transform.Find("StarLocation").Find("des1").GetComponent<Text>().text =
                    TranslateNMain.T("QRFORM_07") + DataMain.userInfo.location.city +
                    starloc.rank.ToString("000") + TranslateNMain.T("QRFORM_08");
                starlocationObj.transform.Find("StarLocation").Find("des2").GetComponent<Text>().text =
                    DataMain.userInfo.uid;
                ResMain.LoadPetAvatar(DataMain.userInfo.pets[0].breed, petpostion,0);
                petpostion.transform.localScale = new Vector3(0.66f,0.66f,0.66f);
                desTxt.text = TranslateNMain.T("QRFORM_05");
                
                codeStr = "AddFollower" + codeStr;
                title =TranslateNMain.T("QRFORM_07") + DataMain.userInfo.location.city + starloc.rank.ToString("000") +
                       TranslateNMain.T("QRFORM_08");
                des = TranslateNMain.T("QRFORM_10") + DataMain.userInfo.location.city + starloc.rank.ToString("000") +
                      TranslateNMain.T("QRFORM_11");
                break;
        }
        
        // ScanPanel reverses this Base64 step. Scanned codes that fail to decode are skipped
        // there.
        codeStr = Convert.ToBase64String(Encoding.UTF8.GetBytes(codeStr));
        
        LogManager.DebugLog(codeStr);

        ShowQRCode(1024, 1024);
        ResMain.DownloadImage(qrAvatar, DataMain.userInfo.avatar);
        // Sharing buttons stay visible only for the CN language.
        if (Util.GetDefaultLanguage() != (int)LANGUAGE.CN)
        {
            shareCycle.gameObject.SetActive(false);
            shareFriend.gameObject.SetActive(false);
            
        }
    }

    void countdown()
    {
	    cdnumb--;
	    countdownTex.text = cdnumb.ToString();
	    // Only the exact value 0 triggers skipshare. For StarLocationBegin this cancels the
	    // repeat, so the count stops at 0.
	    if (cdnumb==0)
	    {
		    skipshare();
	    }
    }
    void SaveToAlbum()
    {
        
        // Uses saveTr if it is active in the hierarchy, otherwise saveTr2.
        StartCoroutine(Run(saveTr.gameObject.activeInHierarchy ? saveTr : saveTr2));
    }

    IEnumerator Run(RectTransform target)
    {
        // The screenshot must be taken after rendering ends, so it waits for the end of frame. The
        // capture covers the whole screen.
        yield return new WaitForEndOfFrame();
        AlbumManager.Instance.SaveToPhoto(ScreenCapture.CaptureScreenshotAsTexture());
    }

    void ShareWxCircle()
    {
    }

    void ShareWxFriend()
    {
    }

    void ShowQRCode(int width, int height)
    {
        Texture2D text2d = new Texture2D(width, height);
        ZXing.QrCode.QrCodeEncodingOptions options = new ZXing.QrCode.QrCodeEncodingOptions { CharacterSet = "UTF-8" };
        options.Width = width;
        options.Height = height;
        options.Margin = 1;
        options.Hints[EncodeHintType.ERROR_CORRECTION] = ZXing.QrCode.Internal.ErrorCorrectionLevel.H;
        BarcodeWriter writer = new BarcodeWriter();
        writer.Format = BarcodeFormat.QR_CODE;
        writer.Options = options;
        // The matrix is indexed [x, y], with y counting rows from the top.
        ZXing.Common.BitMatrix matrix = writer.Encode(codeStr);
        Color32[] pixels = new Color32[width * height];
        for (int i = 0; i < width; i++)
        {
            for (int j = 0; j < height; j++)
            {
                // Unity's pixel array starts at the bottom row, so row i takes matrix row
                // width-1-i. This flips the code upright: with 1024, pixel row 0 reads matrix row
                // 1023.
                pixels[i * height + j] = matrix[j, width - 1 - i] ? Color.black : Color.white;
            }
        }
        text2d.SetPixels32(pixels);
        // Apply uploads the pixel data so the RawImage can display it.
        text2d.Apply();
        m_QRCode.texture = text2d;
    }

    /// <summary>
    /// The code's texture is this form's own.
    /// </summary>
    private void OnDestroy()
    {
        // After the star location swap, this is the texture on coderaw.
        Destroy(m_QRCode.texture);
    }

    private string title = "";
    private string des = "";
    /// <summary>
    /// Set only by the three-argument Show and read by the star location cases.
    /// </summary>
    static StarLocationInfo starloc;
    public GameObject starlocationObj;
    public GameObject petpostion;
    public Text countdownTex;
    public Image qrAvatar;
    public Image smallqrAvatar;
    
    void skipshare()
    {
        
        // Stops the countdown but leaves the form open.
        if (type == Type.StarLocationBegin) //skip share
        {
            CancelInvoke("countdown");
            return ;
        }

        if (type == Type.StarLocationEnd)
        {
            
            // Destroys the form directly rather than through UIMain.CloseForm. Other types do
            // nothing here.
            Destroy(gameObject);
            return ;
        }
    }
}
