/*
 * Tests chat and notifications over the game's IM socket. ImMsg frames carry protobuf Any
 * payloads. OtherClient logs in as a second player on its own TCP connection. A background thread
 * collects what it receives, and Has polls that list under a lock. The tests also split packets,
 * stop and restart the IM server, and destroy SocketMain to check reconnecting and the end of
 * reconnecting.
 */
extern alias server;
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;
using Google.Protobuf;
using Google.Protobuf.WellKnownTypes;
using Im;
using Xunit;
using static Game.Tests.TestGame;

namespace Game.Tests
{
    /// <summary>Another player's client of the IM stand-in: logs in and collects what it is sent.</summary>
    class OtherClient : IDisposable
    {
        /// <summary>
        /// Got is filled on the reader thread and read on the test thread, so both sides lock it.
        /// </summary>
        readonly TcpClient tcp = new TcpClient();
        public readonly List<IMessage> Got = new List<IMessage>();
        public OtherClient(int port, string uid, string token)
        {
            tcp.Connect("127.0.0.1", port);
            new Thread(() =>
            {
                try
                {
                    // Reads length-delimited ImMsg frames until the stream fails. Closing the
                    // socket in Dispose ends the loop through the empty catch.
                    var input = new CodedInputStream(tcp.GetStream(), true);
                    while (true)
                    {
                        var msg = new ImMsg();
                        input.ReadMessage(msg);
                        // Any payload other than a ChatNotification is unpacked as a
                        // LoginResponse.
                        IMessage m = msg.Msg.Is(ChatNotification.Descriptor) ? msg.Msg.Unpack<ChatNotification>() : msg.Msg.Unpack<LoginResponse>();
                        lock (Got) Got.Add(m);
                    }
                }
                catch (Exception) { }
            }) { IsBackground = true }.Start();
            var cos = new CodedOutputStream(tcp.GetStream(), true);
            // The login request is written only after the reader thread has started.
            cos.WriteMessage(new ImMsg { Id = 1, Msg = Any.Pack(new LoginRequest { Uid = uid, Token = token }) });
            cos.Flush();
        }
        public bool Has(Func<IMessage, bool> p) { lock (Got) return Got.Exists(m => p(m)); }
        public void Dispose() => tcp.Close();
    }

    public class ImTests : WithServer
    {
        void SignInAndConnect()
        {
            SignIn();
            Do("call OriginalUtil.InitUserInfo");
            Do("call DataMain.InitSocket");
            // Waits until the "chat" socket can send, so the tests never send before login.
            Until(() => SocketMain.CanSend("chat"));
        }

        [Fact]
        public void ChatGoesOutAndComesBack()
        {
            server.State.AddUser("1002,tok2,key2,bob");
            SignInAndConnect();
            using var bob = new OtherClient(server.ImPort, "1002", "tok2");
            Until(() => bob.Has(m => m is LoginResponse r && r.Result));

            Do("call ChatMain.Send \"hello world\" WorldMessage");
            // A world message also appears in the sender's own list, and bob receives it with
            // sender 1001.
            Until(() => ChatMain.GetLastMessage(ChatRequestType.WorldMessage)?.content == "hello world");
            Until(() => bob.Has(m => m is ChatNotification n && n.Content.ToStringUtf8() == "hello world" && n.SenderUid == "1001"));

            Do("call ChatMain.Send \"hi bob\" PersonMessage 1002");
            Until(() => bob.Has(m => m is ChatNotification n && n.Type == ChatRequestType.PersonMessage && n.Content.ToStringUtf8() == "hi bob"));
            Assert.Single(ChatMain.GetALLMessage(ChatRequestType.WorldMessage));
            // The world list still holds a single message, and the sender keeps no local copy of
            // the private one.
            Assert.Null(ChatMain.GetLastMessage(ChatRequestType.PersonMessage));
        }

        [Fact]
        public void GameNotificationsShowAsMessages()
        {
            SignInAndConnect();
            // A friend-challenge notification is not shown, while a challenge win appears as a
            // hint.
            server.Notify(new server::Im.GameNotification { TargetUid = "1001", Type = server::Im.GameNotificationType.StarFriendChallenge, Content = "ignored" });
            server.Notify(new server::Im.GameNotification { TargetUid = "1001", Type = server::Im.GameNotificationType.StarChallengeWin, Content = "your site held" });
            Until(() => Tree("Canvas/Hint").Contains("your site held"));
            Assert.False(Logged("ignored"));
        }

        [Fact]
        public void AnUnansweredRequestIsResentThenGivenNull()
        {
            SignInAndConnect();
            bool called = false;
            // reply starts non-null, so a null afterwards shows that the callback delivered null.
            IMessage reply = new Empty();
            SocketMain.Send("chat", new ErrorResponse { ErrCode = 1 }, m => { called = true; reply = m; }, 1);
            Until(() => called);
            Assert.Null(reply);
        }

        [Fact]
        public void APacketSplitOverTwoReadsAndAReconnect()
        {
            SignInAndConnect();
            // Each frame now reaches the client in two reads, and the message must still be put
            // back together.
            server.SplitPackets = true;
            Do("call ChatMain.Send \"in two parts\" WorldMessage");
            Until(() => ChatMain.GetLastMessage(ChatRequestType.WorldMessage)?.content == "in two parts");
            server.SplitPackets = false;

            server.StopIm();
            Until(() => !SocketMain.clients["chat"].Connected);
            server.StartIm();
            // After the restart the client reconnects and logs user 1001 in again.
            Until(() => SocketMain.CanSend("chat") && Array.IndexOf(server.ImLoggedIn(), "1001") >= 0);

            // Once SocketMain is destroyed, its closed connection is not opened again.
            int logins() => Array.FindAll(server.State.RequestLog(), r => r == "IM login 1001").Length;
            int before = logins();
            UnityEngine.Object.Destroy(UnityEngine.Object.FindObjectOfType<SocketMain>());
            // Both game time and wall time pass, giving any reconnect attempt the chance to
            // happen.
            Do("wait 2");
            Thread.Sleep(1000);
            Assert.Equal(before, logins());
            Assert.Empty(server.ImLoggedIn());
        }
    }
}
