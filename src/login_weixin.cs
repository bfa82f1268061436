/*
 * Declares six login request types, each tagged RequestType("login") and implementing Sign with a
 * SignStr that returns an empty string and an empty ResetSignStr. They differ only in the identity
 * fields they carry: a code, platform ids with an avatar string, a session id, an ssoid with a
 * token, or a uid with a token. GenLoginResponse wraps an AuthInfo and is not tied to any one
 * request type here.
 */
using Google.Protobuf;
using Google.Protobuf.Collections;

[RequestType("login")]
public class WeixinLoginRequest : Sign
{
    public string code;

    /// <summary>
    /// An int device code; nothing in this file fixes its values.
    /// </summary>
    public int last_login_device;


    public string SignStr()
    {
        return "";
    }

    public void ResetSignStr()
    {

    }
}

/// <summary>
/// 微信登录和绑定都是这个接口，openid是服务器返回的，unionId是ShareSDK的
/// </summary>
[RequestType("login")]
public class WeixinLoginForShareSDKRequest : Sign
{
    /// <summary>
    /// 微信的openId
    /// </summary>
    public string openid;

    /// <summary>
    /// 兼容ShareSDK，微信id
    /// </summary>
	public string unionid;

	public int last_login_device;

    /// <summary>
    /// 头像标识
    /// </summary>
	public string headimgurl;

	public string SignStr()
	{
		return "";
	}

	public void ResetSignStr()
	{
	}
}

/// <summary>
/// 兼容ShareSDK，fb登录
/// </summary>
[RequestType("login")]
public class FacebookLoginForShareSDKRequest : Sign
{
	public string facebookid;
	public int last_login_device;
	public string headimgurl;

	public string SignStr()
	{
		return "";
	}

	public void ResetSignStr()
	{
	}
}

[RequestType("login")]
public class JiuyouLoginRequest : Sign
{
    public string sid;

    public string SignStr()
    {
        return "";
    }

    public void ResetSignStr()
    {

    }
}

[RequestType("login")]
public class OppoLoginRequest : Sign
{
    public string ssoid;
    public string token;

    public string SignStr()
    {
        return "";
    }

    public void ResetSignStr()
    {

    }
}

/// <summary>
/// 使用过期的token，重新登录，改变服务器游戏token，重新生成游戏用关键值
/// </summary>
[RequestType("login")]
public class Users_TokenRequest : Sign
{
    /// <summary>
    /// Sends an existing uid and token, where the other types send platform identifiers instead.
    /// </summary>
    public string uid;
    public string token;

    public string SignStr()
    {
        return "";
    }

    public void ResetSignStr()
    {

    }
}


public class GenLoginResponse : BaseResponse
{
    public AuthInfo resultData;
}
