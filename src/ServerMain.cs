/*
 * Sends HTTP requests to the game server for C# request objects and for Lua callers, and turns the
 * replies into callbacks, retries, dialogs or a logout broadcast. Queued requests go into
 * sendList, which the Start coroutine runs one at a time, in order, with the loading object shown;
 * other requests start at once as their own coroutines. Each send coroutine builds a URL and a
 * parameter string, using reflection for C# requests. HttpWork or Httpwork_upload makes the
 * blocking call on a Task, and the coroutine polls isDone each frame. Any failure becomes an
 * HttpError, whose isDone and retry flags the coroutine waits on before it retries by recursion or
 * calls the fail callback.
 */
using LitJson;
using LuaFramework;
using LuaInterface;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.Events;

public class ServerMain : MonoBehaviour {

    /// <summary>
    /// Set in Awake; every static send method goes through it, so the component must have woken
    /// before any send.
    /// </summary>
    public static ServerMain instance;

    /// <summary>
    /// Empty until SetAuth has run; BaseRequest copies this value and UID when a request is
    /// constructed.
    /// </summary>
    public static string Token {
        get { return auth != null ? auth.token : ""; }
    }

    public static string UID {
        get { return auth != null ? auth.uid : ""; }
    }

    /// <summary>
    /// Null until the first SetAuth; SignBaseRequest.SignStr reads its key with no null check, so
    /// signed C# requests need SetAuth first.
    /// </summary>
    public static AuthInfo auth;
    public GameObject loadingGo;
    /// <summary>
    /// How many running requests want the loading object shown; see refreshLoadingGo.
    /// </summary>
    int m_LoadingCount;

    /// <summary>
    /// FIFO of pending send coroutines; Start runs the first to completion, retries included,
    /// before removing it.
    /// </summary>
    List<IEnumerator> sendList = new List<IEnumerator>();

    /// <summary>
    /// Reuses the existing AuthInfo, so later calls overwrite all three values in place.
    /// </summary>
    public static void SetAuth (string token, string uid, string key) {
        if (auth == null)
            auth = new AuthInfo ();
        auth.token = token;
        auth.uid = uid;
        auth.key = key;
    }

    /// <summary>
    /// The queue flag doubles as the showLoading argument, so only queued Lua requests drive the
    /// loading object, and unqueued ones log their route instead. With queue false the coroutine
    /// runs alongside the queue, not after it.
    /// </summary>
    public static void luaSend (string path, string param, bool isSign, string signSuffix, LuaFunction successLuaFunc, LuaFunction signFieldsFunc, bool queue = true, Action closeCall = null, LuaFunction failCallBack = null, int retryTime = 3) {
        if (queue) {
            instance.sendList.Add (instance.luaSendSync (path, param, isSign, signSuffix, successLuaFunc, signFieldsFunc, queue, closeCall, failCallBack, retryTime));
        } else {
            instance.StartCoroutine (instance.luaSendSync (path, param, isSign, signSuffix, successLuaFunc, signFieldsFunc, queue, closeCall, failCallBack, retryTime));
        }
    }

    /// <summary>
    /// Invokes luaFunc once with no arguments and disposes it; it makes no HTTP request.
    /// </summary>
    public static void luaSend1 (object request, LuaFunction luaFunc, bool queue = true, Action closeCall = null) {
        if (luaFunc != null) {
            luaFunc.Call ();
            luaFunc.Dispose ();
            luaFunc = null;

        }
    }
    /// <summary>
    /// The reply JSON is mapped onto T. Queued sends show the loading object; unqueued ones start
    /// at once and run alongside the queue.
    /// </summary>
    public static void Send<T> (object request, Action<T> callBack = null, bool queue = true, Action closeCall = null, Action failCallBack = null) where T : BaseResponse {
        if (queue) {
            instance.sendList.Add (instance.SendSync (request, callBack, true, closeCall, failCallBack));
        } else {
            instance.StartCoroutine (instance.SendSync (request, callBack, false, closeCall, failCallBack));
        }
    }

    /// <summary>
    /// Same queueing as Send, but the upload coroutine starts with one retry instead of three.
    /// </summary>
    public static void Send_Upload<T> (object req, byte[] bytes, Action<T> callBack = null, bool queue = true, Action closeCall = null, Action failCallBack = null) where T : BaseResponse {
        if (queue) {
            instance.sendList.Add (instance.SendSync_Upload (req, bytes, callBack, true, closeCall, failCallBack));
        } else {
            instance.StartCoroutine (instance.SendSync_Upload (req, bytes, callBack, false, closeCall, failCallBack));
        }

    }

    void Awake () {
        instance = this;
    }

    /// <summary>
    /// Unity runs a yielded IEnumerator as a nested coroutine and resumes only when it finishes, so
    /// queued requests never overlap. When the list is empty, yield return 0 waits one frame. The
    /// item is removed only after it completes, so sends made in the meantime queue behind it.
    /// </summary>
    IEnumerator Start () {
        while (true) {
            if (sendList.Count > 0) {
                yield return sendList [0];
                sendList.RemoveAt (0);
            } else {
                yield return 0;
            }
        }
    }

    /// <summary>
    /// showLoading carries the caller's queue flag; retryTime is the number of retries HttpError
    /// still allows.
    /// </summary>
    IEnumerator luaSendSync (string route, string req, bool isSign, string signSuffix, LuaFunction successLuaFunc, LuaFunction signFieldsFunc, bool showLoading, Action closeCall, LuaFunction failCallBack = null, int retryTime = 3) {
        if (!showLoading)
            LogManager.DebugLogError ("                   route:" + route);
        string path = route;
        string param = req;
        string sign = "";
        string signFields = "";
        int statusCode = 0;
        string message = "";

        // signFieldsFunc supplies the signed fields and signSuffix is appended after them before
        // hashing. For example, "a=1" and "&key=k" hash "a=1&key=k". With no signFieldsFunc, the
        // hash covers signSuffix alone.
        if (isSign) {
            if (signFieldsFunc != null)
                signFields = signFieldsFunc.Invoke<string> ();
            sign = SignTool.GetMD5Name (signFields + signSuffix);
            // The request sends req, then the signed fields, then sign=, for example
            // "b=2&a=1&sign=" plus the hash. signSuffix goes into the hash but is not sent.
            param = req + "&" + signFields + "&sign=" + sign;
        }

        if (showLoading)
            refreshLoadingGo (true);
        // A signed request goes out as a POST form body; an unsigned one goes out as a GET query
        // string.
        HttpWork work = new HttpWork (isSign, path, param);
        // HttpWork finishes on another thread. Polling once per frame keeps the callbacks below on
        // Unity's main thread.
        while (!work.isDone)
            yield return 0;

        HttpError error = null;
        JsonData objs = null;
        bool success = false;
        // A non-JSON body or a reply without statusCode, message or success counts as a failed
        // request, like a network error.
        if (work.err == null) try {
            objs = JsonMapper.ToObject (work.text);
            statusCode = int.Parse (objs ["statusCode"].ToString ());
            message = objs ["message"].ToString ();
            success = bool.Parse (objs ["success"].ToString ());
        } catch (Exception e) {
            work.err = e.Message;
        }
        if (work.err == null) {
            if (success) {
                if (successLuaFunc != null) {
                    if (objs.ContainsKey ("resultData")) {
                        // Lua receives resultData serialised again as JSON text, or an empty
                        // string when the reply has no resultData.
                        successLuaFunc.Call (objs ["resultData"].ToJson ());
                    } else {
                        successLuaFunc.Call ("");
                    }
                }
            } else {
                // This statusCode comes from the JSON body. HTTP error statuses throw inside
                // HttpWork and take the network-error branch instead.
                error = new HttpError (statusCode, message, retryTime, closeCall);
            }
        } else {
            error = new HttpError (work.err, retryTime);
        }
        // HttpError may be waiting on a dialog, and the loading object stays up until the user
        // closes it.
        while (error != null && !error.isDone)
            yield return 0;
        // The counter is dropped before any retry; the retried coroutine raises it again.
        if (showLoading)
            refreshLoadingGo (false);
        if (error == null)
            yield break;
        if (error.retry) {
            // Retries by recursion, using the count HttpError has already decremented. The
            // signature is built again, but the same signFieldsFunc is invoked again for it.
            yield return luaSendSync (route, req, isSign, signSuffix, successLuaFunc, signFieldsFunc, showLoading, closeCall, failCallBack, error.M_RetryTime);
        }
        else if (failCallBack != null) {
            // statusCode is still 0 when the request failed before the body's statusCode was
            // parsed.
            failCallBack.Call (statusCode);
        }
        else if (statusCode == 401) {
            // A 401 triggers the logout broadcast to Lua only when there is no fail callback.
            LuaFramework.Util.CallMethod ("EventManager", "Brocast", "LOGOUT");
        }
    }

    /// <summary>
    /// Calls must pair true with false. Two overlapping requests give a count of 2, so the object
    /// hides only after both finish. The clamp keeps an extra false from pushing the count below
    /// zero.
    /// </summary>
    public void refreshLoadingGo (bool value) {

        if (value) {
            m_LoadingCount++;
        } else {
            m_LoadingCount--;
        }
        if (m_LoadingCount < 0) {
            m_LoadingCount = 0;
        }
        loadingGo.SetActive (m_LoadingCount > 0);
    }

    /// <summary>
    /// Send_Upload leaves retryTime at 1, so a network failure retries once and the second failure
    /// shows HttpError's box. The file goes in a multipart body, and the parameters go in the query
    /// string.
    /// </summary>
    IEnumerator SendSync_Upload<T> (object req, byte[] bytes, Action<T> callBack, bool showLoading, Action closeCall = null, Action failCallBack = null, int retryTime = 1) where T : BaseResponse {
        string path = GetPath (req);
        // A fresh nonce and timestamp are set before GetParams signs them, so each attempt,
        // retries included, carries a new signature.
        if (req is Sign) {
            (req as Sign).ResetSignStr ();
        }
        string param = GetParams (req);
        if (showLoading)
            refreshLoadingGo (true);
        Httpwork_upload work = new Httpwork_upload (req, bytes, path, param);
        while (!work.isDone)
            yield return 0;

        HttpError error = null;
        // Reply leaves res null whenever err is set, so res is read only in the err == null
        // branch.
        T res = Reply<T> (work.text, ref work.err);
        if (work.err == null) {
            if (res.success) {
                if (callBack != null)
                    callBack (res);
            } else {
                error = new HttpError (res.statusCode, res.message, retryTime, closeCall);
            }
        } else {
            error = new HttpError (work.err, retryTime);
        }
        while (error != null && !error.isDone)
            yield return 0;
        if (showLoading)
            refreshLoadingGo (false);
        if (error == null)
            yield break;
        if (error.retry) {
            yield return SendSync_Upload (req, bytes, callBack, showLoading, closeCall, failCallBack, error.M_RetryTime);
        } else {
            // Unlike SendSync, this method makes no logout broadcast on a 401.
            failCallBack?.Invoke ();
        }
    }

    /// <summary>
    /// Sign requests are sent as POST and all others as GET.
    /// </summary>
    IEnumerator SendSync<T> (object req, Action<T> callBack, bool showLoading, Action closeCall, Action failCallBack = null, int retryTime = 3) where T : BaseResponse {
        string path = GetPath (req);
        bool isSign = false;
        if (req is Sign) {
            (req as Sign).ResetSignStr ();
            isSign = true;
        }

        string param = GetParams (req);
        if (showLoading)
            refreshLoadingGo (true);
        HttpWork work = new HttpWork (isSign, path, param);
        while (!work.isDone)
            yield return 0;
        HttpError error = null;
        int statusCode = 0;
        // statusCode is kept outside the branch so the 401 logout check below can see it after
        // HttpError ends without a retry.
        T res = Reply<T> (work.text, ref work.err);
        if (work.err == null) {
            statusCode = res.statusCode;
            if (res.success) {
                if (callBack != null)
                    callBack (res);
            } else {
                error = new HttpError (statusCode, res.message, retryTime, closeCall);
            }
        } else {
            error = new HttpError (work.err, retryTime);
        }
        while (error != null && !error.isDone)
            yield return 0;
        if (showLoading)
            refreshLoadingGo (false);
        if (error == null)
            yield break;
        if (error.retry) {
            // The recursion reuses the same request object; ResetSignStr at the top gives it a new
            // nonce and timestamp.
            yield return SendSync (req, callBack, showLoading, closeCall, failCallBack, error.M_RetryTime);
        } else if (failCallBack != null) {
            failCallBack ();
        } else if(statusCode == 401) {
            LuaFramework.Util.CallMethod ("EventManager", "Brocast", "LOGOUT");
        }
    }

    /// <summary>
    /// The reply as T, or null when the request already failed; a body that is not JSON counts as
    /// a failed request, its error set in err.
    /// </summary>
    static T Reply<T> (string text, ref string err) where T : BaseResponse {
        if (err != null) return null;
        try {
            return JsonMapper.ToObject<T> (text);
        } catch (Exception e) {
            err = e.Message;
            return null;
        }
    }

    /// <summary>
    /// Derives the route from the type name, which must contain "Request" or Remove throws. For
    /// UserInfo_GetListRequest, cutting from the last "Request" gives UserInfo_GetList. Splitting
    /// on '_' and lowering each part's first letter gives userInfo/getList. Empty parts from
    /// doubled underscores stay empty and produce doubled slashes.
    /// </summary>
    string GetPath (object req) {
        Type type = req.GetType ();
        List<string> names = new List<string> (type.Name.Remove (type.Name.LastIndexOf ("Request")).Split ('_'));
        for (int i = 0; i < names.Count; i++) {
            if (names [i] != "")
                names [i] = names [i].Substring (0, 1).ToLower () + names [i].Substring (1);
        }
        // With no RequestType attribute the core path is used. "login" and "pay" select their own
        // base, and any other name leaves the base empty.
        object[] requestTypes = type.GetCustomAttributes (typeof (RequestTypeAttribute), false);
        string commonPath = "";
        if (requestTypes.Length == 0) {
            commonPath = LuaFramework.Util.GetCorePath ();
        } else {
            RequestTypeAttribute attribute = requestTypes [0] as RequestTypeAttribute;
            if (attribute.name == "login") {
                commonPath = LuaFramework.Util.GetLoginPath ();
            } else if(attribute.name == "pay") {
                commonPath = LuaFramework.Util.GetPayPath ();
            }
        }
        return commonPath + string.Join ("/", names.ToArray ());
    }

    string lang = "";
    /// <summary>
    /// Serialises the public fields as key=value pairs, each value URL-encoded. A null value becomes
    /// "key=". Fields whose names end in _json and are not strings are sent as JSON.
    /// </summary>
    string GetParams (object req) {
        //此处限定lang
        BaseRequest baseReq = req as BaseRequest;
        // lang is written onto the request before its fields are read, so it is sent with them.
        if (baseReq != null) {
            updateLangStr ();
            baseReq.lang = lang;
        }
        Type type = req.GetType ();
        Dictionary<string, string> dict = new Dictionary<string, string> ();
        // GetFields returns public fields, inherited ones such as lang, token and uid included.
        FieldInfo[] fieldInfos = type.GetFields ();
        foreach (FieldInfo field in fieldInfos) {
            string key = field.Name;
            object value = field.GetValue (req);
            string valueStr = value == null ? null : (
                key.EndsWith ("_json") && field.FieldType != typeof (string) ?
                JsonMapper.ToJson (value) :
                value.ToString ());
            if (field.FieldType == typeof (bool))//bool类型取小写
                valueStr = valueStr.ToLower ();
            // If two fields share a name, the first one returned wins.
            if (!dict.ContainsKey (key))
                dict.Add (key, valueStr);
        }
        if (req is Sign) {
            // Added after the field loop, from the same nonce_str, timestamp and uid values
            // serialised above.
            dict.Add ("sign", (req as Sign).SignStr ());
        }
        List<string> list = new List<string> (dict.Count);
        foreach (string k in dict.Keys) {
            // Values are escaped with Uri.EscapeDataString, so a space becomes %20 and '+' becomes
            // %2B; keys are not escaped.
            list.Add (string.Format ("{0}={1}", k, Uri.EscapeDataString (dict [k] ?? "")));
        }
        return string.Join ("&", list.ToArray ());
    }

    void updateLangStr () {
        // Once lang is set it is never recomputed, so a later change of the default language does
        // not reach requests.
        if (!string.IsNullOrEmpty (lang)) return;
        LANGUAGE language = (LANGUAGE) (LuaFramework.Util.GetDefaultLanguage ());
        if (language == LANGUAGE.zh_tc) {
            lang = "zh_TW";
        } else if (language == LANGUAGE.en_us) {
            lang = "en_US";
        } else {
            // Any other language value falls back to zh_CN.
            lang = "zh_CN";
        }
    }

}

/// <summary>
/// token and uid are copied from ServerMain at construction, so a request built before SetAuth
/// carries empty strings.
/// </summary>
public abstract class BaseRequest {
    public string lang = "";
    public string token = ServerMain.Token;
    public string uid = ServerMain.UID;
}

/// <summary>
/// GetPath reads this to choose the base URL; only "login" and "pay" select a base of their own.
/// </summary>
public class RequestTypeAttribute : Attribute {
    public string name;
    public RequestTypeAttribute (string name) {
        this.name = name;
    }
}

/// <summary>
/// Sign base request.
/// </summary>
public class SignBaseRequest : BaseRequest, Sign {
    /// <summary>
    /// One shared generator supplies the bytes for every nonce.
    /// </summary>
    static RandomNumberGenerator r = RandomNumberGenerator.Create ();
    const string strTable = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ";
    /// <summary>
    /// The nonce string.
    /// For example nonce_str=ibuaiVcKdpRxkhJA.
    /// </summary>
    public string nonce_str = GetRandString ();
    /// <summary>
    /// The timestamp.
    /// For example timestamp=1415149840.
    /// </summary>

    public string timestamp = DateTimeExtern.ToUnix (DateTime.Now).ToString ();

    /// <summary>
    /// Each of the 16 random bytes picks a letter by its remainder mod 52; for example, byte 60
    /// gives index 8, which is "i".
    /// </summary>
    public static string GetRandString () {
        StringBuilder sb = new StringBuilder ();
        byte[] randomBytes = new byte[16];
        r.GetBytes (randomBytes);
        for (int i = 0; i < 16; i++) {
            sb.Append (strTable [randomBytes [i] % strTable.Length]);
        }
        return sb.ToString ();
    }

    /// <summary>
    /// Hashes the nonce, timestamp and uid with the session key appended. The key is not among the
    /// sent fields. Throws if ServerMain.auth is null.
    /// </summary>
    public string SignStr () {
        return SignTool.GetMD5Name(string.Format ("nonce_str={0}&timestamp={1}&uid={2}&key={3}", nonce_str, timestamp, uid, ServerMain.auth.key));
    }

    /// <summary>
    /// The send coroutines call this before GetParams on every attempt.
    /// </summary>
    public void ResetSignStr () {
        nonce_str = GetRandString ();
        timestamp = DateTimeExtern.ToUnix (DateTime.Now).ToString ();
    }

}

public class PathParamAttribute : Attribute {
    public int idx;
    public PathParamAttribute (int idx) {
        this.idx = idx;
    }
}
/// <summary>
/// A worker thread writes the results and a coroutine reads them. isDone is set last, after text or
/// err.
/// </summary>
public class HttpWork {

    public bool isDone = false;
    public string text;
    public string err;

    /// <summary>
    /// Initializes a new instance of the <see cref="HttpWork"/> class.
    /// do : POST/GET
    /// url : host + path
    /// param : query string
    /// </summary>
    public HttpWork (bool isSign, string path, string param) {
        // The blocking HTTP call runs on a thread-pool Task so the main thread keeps rendering.
        Task task = new Task (() => {
            try {
                HttpWebRequest request;
                if (isSign) {
                    // In a form body a literal '+' decodes as a space. This replacement keeps '+'
                    // in signed params that arrive unescaped, such as those from luaSendSync.
                    string escaped = param.Replace ("+", "%2B");
                    byte[] data = System.Text.Encoding.UTF8.GetBytes (escaped);
                    request = (WebRequest.Create (path)) as HttpWebRequest;
                    request.Method = "POST";
                    request.ContentLength = data.Length;
                    request.ContentType = "application/x-www-form-urlencoded;";
                    request.ServicePoint.Expect100Continue = false;
                    // The timeout is in milliseconds, so this is ten seconds.
                    request.Timeout = 10000;
                    using (Stream newStream = request.GetRequestStream ()) {
                        newStream.Write (data, 0, data.Length);
                        newStream.Flush ();
                    }
                    LogManager.DebugLog ("Request:" + path);
                } else {
                    string url = path + "?" + param;
                    request = (WebRequest.Create (url)) as HttpWebRequest;
                    request.Method = "GET";
                    request.ContentType = "application/x-www-form-urlencoded;";
                    request.ServicePoint.Expect100Continue = false;
                    request.Timeout = 10000;
                    LogManager.DebugLog ("Request:" + path);
                }
                // GetResponse throws WebException on HTTP error statuses, so those arrive as err
                // rather than as a parsed body.
                using (StreamReader reader = new StreamReader (request.GetResponse ().GetResponseStream ())) {
                    text = reader.ReadToEnd ();
                }
                LogManager.DebugLog ("Recive:" + path + "\n" + text);
            } catch (Exception e) {
                LogManager.DebugLogException (e);
                err = e.Message;
            }
            isDone = true;
        });
        task.Start ();
    }
}

/// <summary>
/// Posts bytes as one multipart file part named file, with the parameters in the query string; the
/// result fields work as in HttpWork.
/// </summary>
public class Httpwork_upload {

    public bool isDone = false;
    public string text;
    public string err;
    public Httpwork_upload (object req, byte[] bytes, string path, string param) {
        Task task = new Task (() => {
            try {
                HttpWebRequest request = (WebRequest.Create (path + "?" + param)) as HttpWebRequest;
                request.ServicePoint.Expect100Continue = false;
                request.Timeout = 10000;
                request.Method = "POST";
                // This boundary must match the one written into the body below.
                request.ContentType = "multipart/form-data; boundary=----WebKitFormBoundaryaArsM4IHizwlsyOP";
                request.KeepAlive = true;
                using (Stream newStream = request.GetRequestStream ()) {
                    string boundary = "----WebKitFormBoundaryaArsM4IHizwlsyOP";
                    byte[] bodyTop = System.Text.Encoding.ASCII.GetBytes ("--" + boundary + "\r\n");
                    newStream.Write (bodyTop, 0, bodyTop.Length);

                    string data = string.Format ("Content-Disposition: form-data; name=\"{0}\"; filename=\"{1}\"\r\nContent-Type: {2}\r\n\r\n", "file", "temp.jpg", "image/jpeg");
                    byte[] buffer = System.Text.Encoding.UTF8.GetBytes (data);
                    newStream.Write (buffer, 0, buffer.Length);
                    // The raw bytes follow the part headers unencoded. The closing boundary must
                    // start on a new line, hence the leading CRLF in bodyTail.
                    newStream.Write (bytes, 0, bytes.Length);

                    byte[] bodyTail = System.Text.Encoding.ASCII.GetBytes ("\r\n--" + boundary + "--\r\n");
                    newStream.Write (bodyTail, 0, bodyTail.Length);
                }
                using (StreamReader reader = new StreamReader (request.GetResponse ().GetResponseStream ())) {
                    text = reader.ReadToEnd ();
                }
                LogManager.DebugLogError ("...text:" + text);
            } catch (Exception e) {
                err = e.Message;
                LogManager.DebugLogException (e);
            }
            isDone = true;

        });
        task.Start ();
    }
}

/// <summary>
/// Decides from a failed reply whether the caller retries and when it may continue. Callers poll
/// isDone, then read retry and M_RetryTime.
/// </summary>
public class HttpError {
    public bool isDone;
    public bool retry;
    public int M_RetryTime;

    public HttpError (string workError, int retryTime) {
        this.M_RetryTime = retryTime;
        if (!string.IsNullOrEmpty (workError)) {
            // The postfix decrement compares the old count. Starting at 3, failures retry with 2,
            // 1 and 0; the fourth failure, at 0, shows the LOGIN_04 box instead, so there are four
            // attempts in all.
            if (M_RetryTime-- <= 0) {
                isDone = false;
                retry = false;
                // isDone stays false until the box is closed, which holds the calling coroutine
                // and its loading object.
                UIMain.ShowBox (TranslateNMain.T ("LOGIN_04"), () => {
                    isDone = true;

                }, null);
                return;
            } else {
                isDone = true;
                retry = true;
                return;
            }
        }


    }

    /// <summary>
    /// A status of 200 with success false ends the request with no retry.
    /// </summary>
    public HttpError (int statusCode, string message, int retryTime, Action closeCall) {
        this.M_RetryTime = retryTime;
        // A 401 ends quietly; the caller decides whether to log out.
        if (statusCode == 401) {
            retry = false;
            isDone = true;
        } else if (statusCode == 403) {

            isDone = true;
            retry = false;
            UIMain.ShowMessage (message);
        } else if(statusCode == 203) {
            retry = false;
            isDone = false;
            // For 203 the caller waits until the box closes, then closeCall runs.
            UIMain.ShowBox (message, () => {
                isDone = true;
                closeCall?.Invoke();
            }, null);
        } else if(statusCode == 204) {
            retry = false;
            isDone = false;
            // For 204 the message is shown and LOGOUT is broadcast when the box closes.
            UIMain.ShowBox (message, () => {
                isDone = true;
                LuaFramework.Util.CallMethod ("EventManager", "Brocast", "LOGOUT");
            }, null);
        } else if (statusCode != 200) {
            // The box's first button sets retry; closing the box either way then releases the
            // caller, which retries only after the first button.
            if (M_RetryTime-- <= 0) {
                // M_RetryTime is -1 after this, so if the user retries and the request fails
                // again, the box appears again at once.
                isDone = false;
                retry = false;
                UIMain.ShowBox (string.Format (TranslateNMain.T ("LOGIN_01"), message), () => {
                    retry = true;
                }, () => {
                    isDone = true;
                });
            } else {
                isDone = true;
                retry = true;
            }
        } else {
            isDone = true;
        }
    }
}
