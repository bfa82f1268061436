/*
 * Wraps the ShareSDK component on the same GameObject for third-party login and sharing, reached
 * through a singleton set in Awake. Start binds the SDK's auth, share and user-info callbacks to
 * this component, so it must run before Login or ShareHandler. Login takes two steps: a successful
 * authorization requests the user's info. That result, or an auth failure or cancel, goes to the
 * stored login handler, which is then cleared. isAuthorize blocks a second Authorize call until a
 * result arrives.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using LuaFramework;
using cn.sharesdk.unity3d;

public class ShareMain : MonoBehaviour {
	private static ShareMain instance;
	public static ShareMain Instance
	{
		get {return instance;}
	}
	private ShareSDK ssdk;
	/// <summary>
	/// Holds one handler only. A second Login before a result replaces it, and the pending result
	/// goes to the newer handler.
	/// </summary>
	private Action<ResponseState,Hashtable> loginHandler;
	private Action<Hashtable> shareHandler;
	/// <summary>
	/// True from Authorize until the auth fails or is cancelled, or until the user-info result
	/// arrives.
	/// </summary>
	private bool isAuthorize = false;

	void Awake () {
	    instance = this;
	}

	void Start ()
	{
		ssdk = GetComponent<ShareSDK>();
		ssdk.authHandler = AuthResultHandler;
		ssdk.shareHandler = ShareResultHandler;
		ssdk.showUserHandler = GetUserInfoResultHandler;
	}

	public void Login(PlatformType type,Action<ResponseState,Hashtable> loginResponse){
		LogManager.DebugLog ("sharesdk login:" + (loginResponse != null));
		this.loginHandler = loginResponse;
		sdkAuthorize (type);
	}
	public void sdkAuthorize(PlatformType type){
		// While a login is in flight, further calls do nothing, so no second auth request is made.
		if (!isAuthorize) {
			ssdk.Authorize (type);
			isAuthorize = true;
		}
	}
	//单个平台分享
	public void ShareHandler(PlatformType type,ShareContent content,Action<Hashtable> shareResponse){
		// Only the latest share's handler is kept.
		this.shareHandler = shareResponse;
		ssdk.ShareContent (type, content);
	}
	//多平台分享
	public void ShareHandler(PlatformType[] platforms,ShareContent content,Action<Hashtable> shareResponse){
		this.shareHandler = shareResponse;
		ssdk.ShowPlatformList (platforms, content, 100, 100);
	}

	void AuthResultHandler (int reqID, ResponseState state, PlatformType type, Hashtable data)
	{
		if (state == ResponseState.Success)
		{
			LogManager.DebugLog ("授权成功");
			// Success does not reach loginHandler here; it waits for the user-info callback.
			ssdk.GetUserInfo(type);
		}
		else if (state == ResponseState.Fail)
		{
			// Login must have set loginHandler, since it is called here without a null check.
			loginHandler (state, data);
			loginHandler = null;
			isAuthorize = false;
			LogManager.DebugLog ("授权失败");
			LogManager.DebugLog ("fail! throwable stack = " + data["stack"] + "; error msg = " + data["msg"]);
		}
		else if (state == ResponseState.Cancel)
		{
			loginHandler (state, data);
			loginHandler = null;
			isAuthorize = false;
			LogManager.DebugLog ("取消授权");
		}
	}
	void GetUserInfoResultHandler(int reqID,ResponseState state,PlatformType type,Hashtable data){
		if (state == ResponseState.Success)
		{
			Debug.Log("   callback is null!!!");
		}
		else if (state == ResponseState.Fail)
		{
			LogManager.DebugLog ("fail! throwable stack = " + data["stack"] + "; error msg = " + data["msg"]);
		}
		else if (state == ResponseState.Cancel)
		{
			LogManager.DebugLog ("cancel !");
		}
		// Every user-info result, success or not, ends the login and passes the SDK's data to the
		// handler.
		isAuthorize = false;
		loginHandler (state, data);
		loginHandler = null;
	}

	void ShareResultHandler(int reqID,ResponseState state,PlatformType type,Hashtable data){
		if (state == ResponseState.Success)
		{
			LogManager.DebugLog ("分享成功!");
			// The handler is called only on success; a failure or cancel just clears it.
			if (shareHandler != null)
				shareHandler (data);
		}
		else if (state == ResponseState.Fail)
		{
			LogManager.DebugLog ("fail! throwable stack = " + data["stack"] + "; error msg = " + data["msg"]);
			LogManager.DebugLog ("分享失败");
		}
		else if (state == ResponseState.Cancel)
		{
			LogManager.DebugLog ("取消分享!");
		}
		shareHandler = null;
	}

	void FollowFriendResultHandler (int reqID, ResponseState state, PlatformType type, Hashtable data)
	{
		if (state == ResponseState.Success)
		{
			MonoBehaviour.print("Follow friend successfully !");
		}
		else if (state == ResponseState.Fail)
		{
			MonoBehaviour.print("fail! throwable stack = " + data["stack"] + "; error msg = " + data["msg"]);
		}
		else if (state == ResponseState.Cancel)
		{
			MonoBehaviour.print("cancel !");
		}
	}

	void GetFriendsResultHandler (int reqID, ResponseState state, PlatformType type, Hashtable data)
	{
		if (state == ResponseState.Success)
		{
			MonoBehaviour.print("get friend list result :");
			MonoBehaviour.print(MiniJSON.jsonEncode(data));
		}
		else if (state == ResponseState.Fail)
		{
			MonoBehaviour.print("fail! throwable stack = " + data["stack"] + "; error msg = " + data["msg"]);
		}
		else if (state == ResponseState.Cancel)
		{
			MonoBehaviour.print("cancel !");
		}
	}



}
