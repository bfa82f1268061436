/*
 * Drives the login panel through each of its sign-in paths against the test server, with
 * ShareSDK.Accounts as a static table of platform accounts keyed by PlatformType. The constructor
 * empties that table so each test decides which platform, if any, answers. SignInAs fills in the
 * WeChat entry. The tests check the token and uid saved in PlayerPrefs, the server request log,
 * the avatar address passed on whole, the opening shown to unknown accounts, token reuse and its
 * fallback, guest sign-in and the agreement toggle. Start restarts the game inside a test,
 * optionally with another language or keeping saved data.
 */
using System.Collections;
using cn.sharesdk.unity3d;
using UnityEngine;
using Xunit;
using static Game.Tests.TestGame;

namespace Game.Tests
{
    public class LoginTests : WithServer
    {
        public LoginTests() { ShareSDK.Accounts.Clear(); }

        /// <summary>
        /// Builds the unionid by prefixing "u" to the openid: "wx001" becomes "uwx001", matching
        /// the hand-built entry in the avatar test. The picture address is left empty.
        /// </summary>
        static void SignInAs(string openid) =>
            ShareSDK.Accounts[PlatformType.WeChat] = new Hashtable { ["openid"] = openid, ["unionid"] = "u" + openid, ["headimgurl"] = "" };

        [Fact]
        public void FirstSignInReachesSetUserInfo()
        {
            SignInAs("wx001");
            Do("call OriginalUtil.LoginShow");
            Do("click AgreementToggle");
            Do("click LoginBtn");
            // The server knows openid wx001 as alice with uid 1001, which the next two asserts
            // read back from PlayerPrefs.
            Until(() => DataMain.userInfo?.username == "alice");
            Assert.Equal(alice.Token, PlayerPrefs.GetString("loginToken"));
            Assert.Equal("1001", PlayerPrefs.GetString("uid"));
            Assert.True(Logged("[lua] EventManager.Brocast ON_LOGIN"));
            // Signing in goes on to open the socket, so the chat channel becomes sendable, and to
            // query the items.
            Until(() => SocketMain.CanSend("chat"));
            Until(() => System.Array.IndexOf(server.State.RequestLog(), "GET api/items/query") >= 0);
        }

        [Fact]
        public void ThePlatformsPictureAddressReachesTheServerWhole()
        {
            // The query string contains "&", so any escaping or splitting of the address on the
            // way to the server makes alice.Avatar differ.
            const string pic = "http://127.0.0.1/img/me.png?s=1&t=2";
            ShareSDK.Accounts[PlatformType.WeChat] = new Hashtable { ["openid"] = "wx001", ["unionid"] = "uwx001", ["headimgurl"] = pic };
            Do("call OriginalUtil.LoginShow");
            Do("click AgreementToggle");
            Do("click LoginBtn");
            Until(() => DataMain.userInfo?.username == "alice");
            Assert.Equal(pic, alice.Avatar);

            // In English the sign-in is Facebook's.
            Start(language: 3, port: server.Port);
            // The avatar is cleared so that the second assertion can only pass if the Facebook
            // path set it again.
            alice.Avatar = "";
            // Maps the Facebook account key fb:fb77 to uid 1001, so this sign-in also lands on
            // alice.
            server.State.Accounts["fb:fb77"] = "1001";
            // Facebook's picture address sits nested under picture, then data, then url, unlike
            // WeChat's flat headimgurl.
            ShareSDK.Accounts[PlatformType.Facebook] = new Hashtable { ["id"] = "fb77", ["picture"] = new Hashtable { ["data"] = new Hashtable { ["url"] = pic } } };
            Do("call OriginalUtil.LoginShow");
            Do("click AgreementToggle");
            Do("click LoginBtn");
            Until(() => DataMain.userInfo?.username == "alice");
            Assert.Equal(pic, alice.Avatar);
        }

        [Fact]
        public void ANewPlayerSeesTheOpeningUntilPageThree()
        {
            // The openid wx-new is unknown to the server, so signing in leads to the opening pages
            // instead of user info.
            SignInAs("wx-new");
            Do("call OriginalUtil.LoginShow");
            Do("click AgreementToggle");
            Do("click LoginBtn");
            Until(() => Tree("Canvas/CanvasPanel").Contains("Opening(Clone)"));
            Do("wait 3.5");
            // Each 400-pixel leftward drag turns one page, and after the third the opening closes.
            // userInfo stays null because no user exists yet.
            for (int i = 0; i < 3; i++) Do("drag Opening(Clone) -400 0");
            Assert.DoesNotContain("Opening(Clone)", Tree("Canvas/CanvasPanel"));
            Assert.Null(DataMain.userInfo);
        }

        [Fact]
        public void TheTokenPathFallsBackToThePlatformSignIn()
        {
            // A saved token and uid make EnterBtn take the token path, POST login/users/token,
            // instead of the platform sign-in.
            PlayerPrefs.SetString("loginToken", "tok1");
            PlayerPrefs.SetString("uid", "1001");
            Do("call OriginalUtil.LoginShow");
            Do("click EnterBtn");
            Until(() => DataMain.userInfo?.username == "alice");
            Assert.Contains("POST login/users/token", server.State.RequestLog());
            Do("click LogoutBtn");   // back to the first state, the token gone
            Assert.Contains("FirstLogin", Tree("Canvas/CanvasPanel"));
            Assert.False(PlayerPrefs.HasKey("loginToken"));

            // A token the server no longer knows: users/token fails, the WeChat sign-in runs.
            Start(port: server.Port);
            PlayerPrefs.SetString("loginToken", "stale");
            PlayerPrefs.SetString("uid", "1001");
            SignInAs("wx001");
            Do("call OriginalUtil.LoginShow");
            Do("click EnterBtn");
            Until(() => DataMain.userInfo?.username == "alice");
            Assert.Contains("POST login/weixinLoginForShareSDK", server.State.RequestLog());
        }

        [Fact]
        public void AGuestSignsInWithTheTypedName()
        {
            // With the WeChat login closed on the server, the panel shows the guest name input
            // instead.
            server.WeixinLoginOpen = false;
            // The record's first field is the uid and its fourth is the username, as the later
            // asserts show. Its last field is the account key, in the same form as the "fb:" key
            // used for Facebook.
            server.State.AddUser("1002,tok2,key2,carol,guest:carol");
            Do("call OriginalUtil.LoginShow");
            Until(() => Tree("Canvas/CanvasPanel").Contains("Guest"));
            Do("type Canvas/CanvasPanel/LoginPanel(Clone)/Guest/Input carol");
            Do("click Canvas/CanvasPanel/LoginPanel(Clone)/Guest/OkBtn");
            Until(() => DataMain.userInfo?.username == "carol");
            Assert.Equal("1002", PlayerPrefs.GetString("uid"));
            Assert.Contains("POST login/guestLogin", server.State.RequestLog());
        }

        [Fact]
        public void TheAgreementIsCheckedAndKept()
        {
            Do("call OriginalUtil.LoginShow");
            // Without the agreement ticked, the button only raises a hint in Canvas/Hint and sends
            // nothing.
            Do("click LoginBtn");
            Assert.Contains("请先阅读并同意用户协议", Tree("Canvas/Hint"));
            Do("click AgreementToggle");
            Do("click LoginBtn");
            Until(() => Logged("取消授权"));  // no account set: Cancel enables the button again
            Assert.DoesNotContain("(disabled)", Tree("LoginBtn"));
            // Signed in on WeChat, but the game's server is down for maintenance: the button comes back too.
            SignInAs("wx001");
            // While Maintenance is set, the server answers with that text, which appears in a
            // Canvas/Hint message box. It is cleared afterwards so that the restart below runs
            // normally.
            server.State.Maintenance = "维护中";
            Do("click LoginBtn");
            Until(() => Tree("Canvas/Hint").Contains("维护中"));
            Do("click Canvas/Hint/MessageBox/Box/Buttons/OkBtn");
            Assert.DoesNotContain("(disabled)", Tree("LoginBtn"));
            server.State.Maintenance = null;

            // keepData keeps saved data across the restart, so the agreement ticked earlier is
            // still on when the panel opens.
            Start(port: server.Port, keepData: true);
            server.WeixinLoginOpen = false;
            Do("call OriginalUtil.LoginShow");
            Assert.Contains("(on)", Tree("AgreementToggle"));
            Until(() => Tree("Canvas/CanvasPanel").Contains("Guest"));
            Assert.DoesNotContain("FirstLogin", Tree("Canvas/CanvasPanel"));
        }
    }
}
