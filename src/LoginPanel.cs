/*
	LoginPanel.cs
*/
using UnityEngine;
using UnityEngine.U2D;
using System.Collections;
using LitJson;
using LuaFramework;
using cn.sharesdk;
using cn.sharesdk.unity3d;
using UnityEngine.UI;

public class LoginPanel : MonoBehaviour
{
    public GameObject firstLoginGo;
    public Button loginBtn;
    public Toggle agreementToggle;
    public GameObject returnLoginGo;
    public Button BulletinBtn;
    public Button enterBtn;
    public Button logoutBtn;
    public GameObject guestGo;
    public Button guestOkBtn;
    public InputField guestInp;

    private GameObject openingGo;
    private ScrollUnit scroll;
    private Button skipBtn;
    private Animator openingAnim;
    public GameObject HealthTips;



    /// <summary>
    /// Deletes only the saved token, not the uid, then reloads the "Game" scene so the panel starts
    /// over. isFirstState still reports a logged-out state, because an empty token alone is enough.
    /// </summary>
    public static void Looogout()
    {
        PlayerPrefs.DeleteKey("loginToken");
        UnityEngine.SceneManagement.SceneManager.LoadScene("Game");
    }

    public static void Show()
    {
        UIMain.ShowPanel("LoginPanel", true);
    }

    /// <summary>
    /// Wires every button and the toggle, then Reset picks which login group shows. Last, it asks
    /// the server whether WeChat login is open; a false result hides the first-login group and
    /// shows the guest input instead. The health-tips coroutine runs alongside all of this.
    /// </summary>
    private void Start()
    {
        StartCoroutine (DestroyHealthTips ());
        // Any language other than simplified Chinese swaps the login button art to Facebook and
        // hides its text label.
        if ((LANGUAGE)Util.GetDefaultLanguage() != LANGUAGE.zh_cn)
        {
            SpriteAtlas loginAtlas = Resources.Load<SpriteAtlas>("Image/login_ui");
            loginBtn.GetComponent<Image>().sprite = loginAtlas.GetSprite("login_btn_facebook");
            loginBtn.GetComponentInChildren<Text>().enabled = false;
        }

        loginBtn.onClick.AddListener(() =>
        {
            OnLoginClick();
        });
        enterBtn.onClick.AddListener(() =>
        {
            OnLoginClick();
        });
        // The agreement is kept as an int, 1 for on. A missing key reads as 0, so on first launch
        // the toggle starts unchecked.
        agreementToggle.isOn = PlayerPrefs.GetInt("agreement")==1;
        agreementToggle.onValueChanged.AddListener((m) =>
        {
            PlayerPrefs.SetInt("agreement",m?1:0);
        });
        logoutBtn.onClick.AddListener(() =>
        {
            Logout();
        });
        guestOkBtn.onClick.AddListener(() =>
        {
            // The typed text goes out unchanged as randomId, even when empty. The reply ends in
            // OnLogin, the same place as the other login routes.
            ServerMain.Send<GenLoginResponse>(new GuestLoginRequest { randomId = guestInp.text }, OnLogin);
        });
        BulletinBtn.onClick.AddListener(()=>{
            Util.CallMethod("EventManager","Brocast","UI_ACTIVE","bulletin");
        });
        Reset();

        ServerMain.Send(new System_CheckWeixinLoginOpenRequest { device = getLoginDevice() }, (System_CheckWeixinLoginOpenResponse response) =>
        {
            if (!response.resultData)
                ShowGuestInp();
        });
    }

    /// <summary>
    /// For simplified Chinese, the image brightens each frame, is forced to white, holds for about
    /// half a second, fades out and is destroyed. Other languages only wait one second. Both paths
    /// end by broadcasting the same bulletin event as the bulletin button.
    /// </summary>
    IEnumerator DestroyHealthTips()
    {
        PersonalLog.Eric ("DestroyHealthTips");
        if ((LANGUAGE)Util.GetDefaultLanguage () == LANGUAGE.zh_cn) {
			HealthTips.SetActive(true);
	        Image image = HealthTips.GetComponent<Image> ();
	        float time = 100;
	        while (time > 0) {
	            // Each channel gains 0.01 per frame, so a channel that starts at 0 reaches 1 after
	            // the 100 frames. The colour is then set to plain white whatever its starting
	            // value.
	            image.color = new Color (image.color.r + 0.01f, image.color.g + 0.01f, image.color.b + 0.01f, 1);
	            yield return 0;
	            time--;
	        }
	        image.color = Color.white;
	        time = 3;
	        while(image.color.a>0)
	        {
	            // time starts at 3 and fading only begins below 2.5, which gives a hold of about
	            // 0.5 s. At 2 alpha per second, alpha then goes from 1 to 0 in about another 0.5
	            // s.
	            if(time<2.5f)
	            {
	            image.color=new Color(image.color.r,image.color.g,image.color.b,image.color.a-Time.deltaTime*2);
	            }
	                yield return 0;
	            time-=Time.deltaTime;
	        }
	        // HealthTips is activated and destroyed only on this branch; other languages leave it
	        // as it is.
	        Destroy (HealthTips);
		}
		else {
			yield return new WaitForSeconds(1f);
		}
        Util.CallMethod("EventManager", "Brocast", "UI_ACTIVE", "bulletin");

    }
    void OnDestroy()
    {
        
    }

    /// <summary>
    /// activeInHierarchy also depends on the parents being active. So the guest group is hidden and
    /// the login button shown only when the first-login group is really visible.
    /// </summary>
    void Reset()
    {
        var first = isFirstState();
        firstLoginGo.SetActive(first);
        returnLoginGo.SetActive(!first);
        if (firstLoginGo.activeInHierarchy)
        {
            guestGo.SetActive(false);
            loginBtn.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// The agreement is required only while the first-login group is active. A returning user with
    /// a stored token skips this check.
    /// </summary>
    void OnLoginClick()
    {
        if (firstLoginGo.activeInHierarchy && !agreementToggle.isOn)
        {
            UIMain.ShowMessage(TranslateNMain.T("LOGIN_03"));
            return;
        }
        Login();
    }

    void ShowGuestInp()
    {
        guestGo.SetActive(true);
        firstLoginGo.SetActive(false);
    }

    #region 登录

    /// <summary>
    /// 判断是否处于一个未登录的状态
    /// </summary>
    /// <returns></returns>
    bool isFirstState()
    {
        string token = PlayerPrefs.GetString("loginToken");
        string uid = PlayerPrefs.GetString("uid");
        return string.IsNullOrEmpty(token) || string.IsNullOrEmpty(uid);
    }

    /// <summary>
    /// 登录
    /// </summary>
    void Login()
    {
        var lanType = (LANGUAGE)Util.GetDefaultLanguage();
        if (!Application.isEditor)
        {
            if (lanType == LANGUAGE.zh_cn)
            {
                m_curLoginPlatformType = cn.sharesdk.unity3d.PlatformType.WeChat;
            }
            else
            {
                m_curLoginPlatformType = cn.sharesdk.unity3d.PlatformType.Facebook;
            }
        }

        if (isFirstState())
        {
            // The button is disabled to block repeat taps while the platform login is pending.
            // onPlatformLogin re-enables it on cancel or fail, and so do the server error
            // callbacks.
            loginBtn.interactable = false;
            LoginRequest();
            return;
        }
        string storedToken = PlayerPrefs.GetString("loginToken");
        string storedUid = PlayerPrefs.GetString("uid");
        ServerMain.Send(new Users_TokenRequest { token = storedToken, uid = storedUid },
        (GenLoginResponse response) =>
        {
            // auth is set here before OnLogin, which sets it again from the same response.
            ServerMain.auth = response.resultData;
            OnLogin(response);
        },
        true, null,
        () =>
        {
            // This callback runs when the token request fails, for example with an expired token,
            // and starts a fresh platform login.
            LogManager.DebugLogError("...login error");
            LoginRequest();
        });
    }

    void LoginRequest()
    {
        // Uses the platform chosen in Login; the result comes back to onPlatformLogin.
        ShareMain.Instance.Login(m_curLoginPlatformType, onPlatformLogin);
    }

    void onPlatformLogin(ResponseState state, System.Collections.Hashtable data)
    {
        // Cancel and fail re-enable the button, as does a failed server login; any other state is
        // treated as a result carrying data.
        if (state == ResponseState.Cancel || state == ResponseState.Fail)
        {
            loginBtn.interactable = true;
            return;
        }
        if (m_curLoginPlatformType == PlatformType.WeChat)
        {
            // Values are read from the Hashtable and cast to string; a key the platform did not
            // return gives null.
            ServerMain.Send<GenLoginResponse>(new WeixinLoginForShareSDKRequest
            {
                openid = (string)data["openid"],
                unionid = (string)data["unionid"],
                last_login_device = getLoginDevice(),
                headimgurl = (string)data["headimgurl"],
            }, OnLogin, true, null, () => loginBtn.interactable = true);
        }
        else if (m_curLoginPlatformType == PlatformType.Facebook)
        {
            // The Hashtable is turned into JSON and mapped back, so the nested picture data can be
            // read through typed fields.
            string json = MiniJSON.jsonEncode(data);
            LogManager.DebugLog(json);
			FacebookJson facebook = JsonMapper.ToObject<FacebookJson>(json);
			if(facebook!=null)
			{
				string id = facebook.id;
				// Throws if the response has no picture data; only a null object from the mapper
				// is handled.
				// The request's values are URL-encoded when it is sent, so the url goes as it is.
				string url = facebook.picture.data.url;
				ServerMain.Send<GenLoginResponse>(new FacebookLoginForShareSDKRequest
				                {
					facebookid = id,
					last_login_device = getLoginDevice(),
					headimgurl = url
				}, OnLogin, true, null, () => loginBtn.interactable = true);
			}
			else
				LogManager.DebugLog("转Json失败");
        }
    }
    int getLoginDevice()
    {
        // Every request in this class that reports a device sends this value.
        return 1;
    }

    /// <summary>
    /// Only the token is cleared. Reset then sees a first state and shows the first-login group
    /// again.
    /// </summary>
    public void Logout()
    {
        PlayerPrefs.DeleteKey("loginToken");
        Reset();
    }

    #region 登录回来

    /// <summary>
    /// All login routes end here: guest, token, WeChat and Facebook. It hands the credentials to
    /// the connector client through Util.CallMethod and saves token and uid, so the next launch
    /// takes the token route. It then fetches the user info and checks whether the intro should
    /// play.
    /// </summary>
    void OnLogin(GenLoginResponse response)
    {
        ServerMain.auth = response.resultData;
        Util.CallMethod("G.connectorClient", "SetLoginInfo",
                        ServerMain.auth.token,
                        ServerMain.auth.uid,
                        ServerMain.auth.key);
        PlayerPrefs.SetString("loginToken", ServerMain.auth.token);
        PlayerPrefs.SetString("uid", ServerMain.auth.uid);
        ServerMain.Send(new Users_InfoRequest { token = ServerMain.auth.token, uid = ServerMain.auth.uid },
                       (Users_InfoResponse res) =>
                       {
                           StartCoroutine(CheckOpening(res));
                       });
    }

    void refreshOpeningGo()
    {
        // A new copy of the intro is made on every login, in place of the previous one, and
        // placed last so it draws above the panel.
        if (openingGo) Destroy(openingGo);
        // The prefab is loaded from Resources each time and copied under this panel.
        openingGo = (Resources.Load("UI/SubUI/Opening") as GameObject).Copy(transform);
        if (openingGo != null)
        {
            openingGo.SetActive(false);
            openingGo.transform.SetAsLastSibling();
            scroll = openingGo.GetComponent<ScrollUnit>();
            // Scrolling and the skip button both lead to OnSkip, which is the only place the intro
            // is hidden.
            scroll.OnSelect.AddListener(OnScroll);
            skipBtn = openingGo.transform.Find("SkipBtn").GetComponent<Button>();
            skipBtn.onClick.AddListener(OnSkip);
            // The intro is already hidden here, so its inactive children are searched too.
            openingAnim = openingGo.GetComponentInChildren<Animator>(true);
        }
    }

    /// <summary>
    /// An empty username means no role exists yet. The intro is then shown, and the coroutine waits
    /// frame by frame until the intro is deactivated. The second check uses the same flag, so after
    /// the intro closes this call does nothing more. ON_LOGIN is broadcast and user info stored
    /// only when a username already exists.
    /// </summary>
    IEnumerator CheckOpening(Users_InfoResponse response)
    {
        refreshOpeningGo();
        bool isCreateRole = (!string.IsNullOrEmpty(response.resultData.username));
        if (!isCreateRole)
        {
            openingGo.SetActive(true);
            openingGo.transform.SetSiblingIndex(0);
            returnLoginGo.SetActive(true);
            guestGo.SetActive(false);
            openingGo.transform.SetAsLastSibling();
            while (openingGo.activeInHierarchy)
            {
                yield return 0;
            }
        }
        if (isCreateRole)
        {
            Util.CallMethod("EventManager", "Brocast", "ON_LOGIN");
            DataMain.SetUserInfo(response.resultData);
        }
    }
    void OnSkip()
    {
        // The intro closes only while animator layer 0 is in the state named "3"; a tap in any
        // other state does nothing. Closing it ends the wait in CheckOpening.
        if (openingAnim.GetCurrentAnimatorStateInfo(0).IsName("3"))
        {
            openingGo.SetActive(false);
        }
    }

    public void OnScroll(int index)
    {
        LogManager.DebugLog(index);
        // Reaching page 3 tries a skip, which works only if the animator is in state "3" at that
        // moment.
        if (index == 3)
        {
            OnSkip();
            LogManager.DebugLog("its happeningggg");
        }
    }
    #endregion
    #endregion

    #region 登录预设
    /// <summary>
    /// 显示同意的按钮
    /// </summary>
    public void onAgreementBtnClick()
    {

    }
    private static AndroidJavaClass jc;
    /// <summary>
    /// Set by Login outside the editor. LoginRequest uses it to pick the platform, and
    /// onPlatformLogin uses it to pick the server request.
    /// </summary>
    private PlatformType m_curLoginPlatformType;
    #endregion
    /// <summary>
    /// Mirrors the parts of the Facebook result the code reads: id and picture.data.url.
    /// </summary>
    [System.SerializableAttribute]
    private class FacebookJson
    {
        public string id;
        public FacebookURL picture;
		[System.SerializableAttribute]
		public class FacebookURL
        {
            public Data data;
        }
		[System.SerializableAttribute]
		public class Data
        {
            public string url;
        }
    }
}
