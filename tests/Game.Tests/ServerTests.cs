/*
 * Drives the app against an in-process Server over loopback HTTP and checks what the server logs
 * and what Lua, the hint UI and DataMain see. WithServer creates the server with the one user,
 * starts it on a free port, then starts the app with that port. xUnit builds a new instance for
 * each test, so every test gets a fresh app and server, and Dispose stops the server. Tests sign
 * in through ServerMain.SetAuth, send through DataMain, OriginalUtil or ServerMain.luaSend, and
 * wait with Until for a log line or hint text. Answering serves a single fixed raw reply on its
 * own port, for replies the server's routes do not give.
 */
extern alias server;
using System;
using server::GameServer;
using UnityEngine;
using Xunit;
using static Game.Tests.TestGame;

namespace Game.Tests
{
    /// <summary>The app and the GameServer stand-in with one user, alice (uid 1001).</summary>
    public class WithServer : IDisposable
    {
        protected readonly Server server = new Server();
        protected readonly User alice;
        /// <summary>
        /// Language 1 unless a derived class passes another to the protected constructor.
        /// </summary>
        public WithServer() : this(1) { }
        protected WithServer(int language)
        {
            // The record lines up with SignIn, which signs as uid 1001 with token tok1 and key
            // key1.
            alice = server.State.AddUser("1001,tok1,key1,alice,wx:wx001");
            // The server must be listening and its port known before Start, because Start writes
            // that port into serverpaths.txt for the app.
            server.Start(Server.FreePort());
            Start(language, server.Port);
        }
        public void Dispose() => server.Stop();
        /// <summary>
        /// The same base URL Start writes as the first line of serverpaths.txt.
        /// </summary>
        protected string Api => "http://127.0.0.1:" + server.Port + "/api/";
        /// <summary>
        /// The default key signs requests correctly, and any other key, as in ErrorBranches, makes
        /// the signature fail.
        /// </summary>
        protected void SignIn(string key = "key1") => Do("call ServerMain.SetAuth tok1 1001 " + key);
    }

    public class ServerTests : WithServer
    {
        const string Ok = "Canvas/Hint/MessageBox/Box/Buttons/OkBtn";
        const string Cancel = "Canvas/Hint/MessageBox/Box/Buttons/CancelBtn";

        [Fact]
        public void SendGetsAndPostsSignedRequests()
        {
            SignIn();
            Do("call OriginalUtil.InitUserInfo");
            Until(() => DataMain.userInfo?.username == "alice");
            // Alice is left with 990 gold after paying 10.
            Do("call DataMain.ConsumeCoin 1 Gold 10 \"function() print('paid') end\"");
            Until(() => Logged("paid"));
            Assert.Equal(990, DataMain.GetCoin(CoinType.Gold));
            // RequestLog entries read "METHOD path", with no leading slash.
            Assert.Contains("POST api/users/consumeCoin", server.State.RequestLog());

            // A profile without coins: a refresh stores them before its callback runs.
            DataMain.userInfo.coins = null;
            int gold = 0;
            // gold stays 0 until the callback runs, and Until can wait on that only because the
            // stored balance, 990, is not 0.
            DataMain.RefreshUsersInfo(() => gold = DataMain.GetCoin(CoinType.Gold));
            Until(() => gold != 0);
            Assert.Equal(990, gold);
        }

        [Fact]
        public void LuaSendHandsTheResultDataToLua()
        {
            // The true flag makes a POST, as the request log shows, where false gives a GET. The
            // last Lua function returns the extra fields to send.
            Do($"call ServerMain.luaSend {Api}users/info uid=1001&token=tok1 true &key=key1 \"function(d) print('got ' .. d) end\" \"function() return 'nonce_str=abc&timestamp=1&uid=1001' end\"");
            Until(() => Logged("got {\"uid\":\"1001\",\"username\":\"alice\""));
            Assert.Contains("POST api/users/info", server.State.RequestLog());
        }

        [Fact]
        public void QueuedRequestsAnswerInOrderBehindTheLoadingIndicator()
        {
            var loading = Player.Shell.Find("Canvas/Hint/Loading", true);
            // users/novice answers with no resultData: Lua gets "" and the queue goes on.
            ServerMain.luaSend(Api + "users/novice", "uid=1001&token=tok1&novice_conf=5", false, "", Lua("function(d) print('first[' .. d .. ']') end"), null);
            ServerMain.luaSend(Api + "users/info", "uid=1001&token=tok1", false, "", Lua("function(d) print('second') end"), null);
            // One frame after queueing is enough for the loading indicator to show.
            Runtime.Frame();
            Assert.True(loading.activeSelf);
            Until(() => Logged("second"));
            Assert.True(Log.IndexOf("first[]") < Log.IndexOf("second"));
            // The indicator hides within 0.2 s of game time after the queue empties.
            Runtime.Run(0.2f);
            Assert.False(loading.activeSelf);
        }

        /// <summary>A port that answers its first HTTP request with this body.</summary>
        static int Answering(string body)
        {
            // Port 0 lets the OS pick a free port, which is read back when the method returns.
            var l = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            l.Start();
            new System.Threading.Thread(() =>
            {
                using var c = l.AcceptTcpClient();
                var s = c.GetStream();
                // A single Read takes the request, up to 8192 bytes, and the request is not
                // parsed.
                s.Read(new byte[8192]);
                var b = System.Text.Encoding.UTF8.GetBytes(body);
                s.Write(System.Text.Encoding.ASCII.GetBytes($"HTTP/1.1 200 OK\r\nContent-Length: {b.Length}\r\nConnection: close\r\n\r\n"));
                s.Write(b);
                // Stopping the listener after the reply means only one connection is ever
                // answered.
                l.Stop();
            }) { IsBackground = true }.Start();
            return ((System.Net.IPEndPoint)l.LocalEndpoint).Port;
        }

        [Fact]
        public void ABadReplyEndsItsRequestAndTheQueueGoesOn()
        {
            // 200 with success false: no retry, the fail callback hears the status.
            int port = Answering("{\"success\":false,\"statusCode\":200,\"message\":\"no\"}");
            ServerMain.luaSend($"http://127.0.0.1:{port}/api/x", "", false, "", Lua("function(d) print('answered') end"), null, true, null, Lua("function(c) print('failed ' .. c) end"));
            Until(() => Logged("failed 200"));

            // A body that is not JSON: silent retries, then LOGIN_04; the queued request after it goes out.
            ServerMain.luaSend(Api.Replace("api/", "img/a.png"), "", false, "", Lua("function(d) print('first') end"), null);
            ServerMain.luaSend(Api + "users/info", "uid=1001&token=tok1", false, "", Lua("function(d) print('second') end"), null);
            Until(() => Tree("Canvas/Hint").Contains("网络连接失败，请检查网络"));
            // The request's queue stays held until OK closes the LOGIN_04 box.
            Do("click " + Ok);
            Until(() => Logged("second"));
            Assert.False(Logged("answered") || Logged("first"));
            Runtime.Run(0.2f);
            Assert.False(Player.Shell.Find("Canvas/Hint/Loading", true).activeSelf);
        }

        [Fact]
        public void ErrorBranches()
        {
            // 401: a wrong key fails the sign, the request ends and Lua hears LOGOUT.
            SignIn();
            Do("call OriginalUtil.InitUserInfo");
            Until(() => DataMain.userInfo?.username == "alice");
            // Signing in again with the wrong key makes the next signed request get a 401.
            SignIn("wrongkey");
            Do("call DataMain.ConsumeCoin 1 Gold 10 \"function() print('paid') end\"");
            Until(() => Logged("[lua] EventManager.Brocast LOGOUT"));
            Assert.False(Logged("paid"));

            // 403: the message is shown.
            SignIn();
            // With Frozen set, the server answers 403 with the message "account frozen".
            alice.Frozen = true;
            Do("call OriginalUtil.InitUserInfo");
            Until(() => Tree("Canvas/Hint").Contains("account frozen"));
            alice.Frozen = false;

            // Another status: silent retries, then LOGIN_01 with Retry and Cancel; Retry sends again.
            Do($"call ServerMain.luaSend {Api}no/route uid=1001&token=tok1 false \"\" \"function(d) end\" null");
            Until(() => Tree("Canvas/Hint").Contains("请求失败：no route api/no/route，是否重试？"));
            // Four GETs: the first try and three silent retries before the box shows.
            Assert.Equal(4, Array.FindAll(server.State.RequestLog(), r => r == "GET api/no/route").Length);
            Do("click " + Ok);
            // Retry sends exactly one more GET, making five.
            Until(() => Array.FindAll(server.State.RequestLog(), r => r == "GET api/no/route").Length == 5);
            Until(() => Tree("Canvas/Hint").Contains("MessageBox"));
            Do("click " + Cancel);
            Do("wait 0.3");
            Assert.DoesNotContain("MessageBox", Tree("Canvas/Hint"));

            // The server gone: silent retries, then LOGIN_04.
            server.Stop();
            Do("call OriginalUtil.InitUserInfo");
            Until(() => Tree("Canvas/Hint").Contains("网络连接失败，请检查网络"));
        }
    }
}
