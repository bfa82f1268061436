// Stand-in for the game's IM server (not its code): varint length-prefixed ImMsg over TCP on
// 127.0.0.1. LoginRequest is checked against the HTTP stand-in's sessions and answered under the
// same Id; ChatRequest is answered with ChatResponse and a ChatNotification goes to the receiver
// (person) or to every logged-in client (world); empty heartbeat packets are ignored.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Google.Protobuf;
using Google.Protobuf.WellKnownTypes;
using Im;

namespace GameServer
{
    public partial class Server
    {
        TcpListener im;
        readonly List<ImClient> imClients = new List<ImClient>();
        public int ImPort { get; private set; }

        /// <summary>While set, each packet goes out in two writes a moment apart, as TCP may split it.</summary>
        public bool SplitPackets;

        class ImClient
        {
            public TcpClient Tcp;
            public Stream Stream;
            public string Uid;
            public Server Server;
            public void Send(int id, IMessage m)
            {
                var msg = new ImMsg { Id = id, Msg = Any.Pack(m) };
                var packet = new MemoryStream();
                var cos = new CodedOutputStream(packet, true);
                cos.WriteMessage(msg);
                cos.Flush();
                var bytes = packet.ToArray();
                lock (this)
                {
                    try
                    {
                        int half = Server.SplitPackets ? bytes.Length / 2 : bytes.Length;
                        Stream.Write(bytes, 0, half);
                        Stream.Flush();
                        if (half < bytes.Length) { Thread.Sleep(200); Stream.Write(bytes, half, bytes.Length - half); Stream.Flush(); }
                    }
                    catch (Exception) { }
                }
            }
        }

        /// <summary>Starts the IM server on its own port (the given one, or the last one, or a free one).</summary>
        public void StartIm(int port = 0)
        {
            im = new TcpListener(IPAddress.Loopback, port != 0 ? port : ImPort);
            im.Start();
            ImPort = ((IPEndPoint)im.LocalEndpoint).Port;
            new Thread(() =>
            {
                var l = im;
                while (true)
                {
                    TcpClient tcp;
                    try { tcp = l.AcceptTcpClient(); } catch (Exception) { return; }
                    var c = new ImClient { Tcp = tcp, Stream = tcp.GetStream(), Server = this };
                    lock (imClients) imClients.Add(c);
                    new Thread(() => Serve(c)) { IsBackground = true }.Start();
                }
            }) { IsBackground = true, Name = "ImServer" }.Start();
        }

        public void StopIm()
        {
            try { im?.Stop(); } catch (Exception) { }
            lock (imClients) { foreach (var c in imClients) c.Tcp.Close(); imClients.Clear(); }
        }

        /// <summary>Uids of the clients logged in now.</summary>
        public string[] ImLoggedIn() { lock (imClients) return imClients.Where(c => c.Uid != null).Select(c => c.Uid).ToArray(); }

        void Serve(ImClient c)
        {
            try
            {
                var input = new CodedInputStream(c.Stream, true);
                while (true)
                {
                    var msg = new ImMsg();
                    input.ReadMessage(msg);
                    if (msg.Msg == null) continue;
                    if (msg.Msg.Is(LoginRequest.Descriptor))
                    {
                        var req = msg.Msg.Unpack<LoginRequest>();
                        var u = State.Find(req.Uid);
                        bool ok = u != null && u.Token == req.Token;
                        if (ok) c.Uid = u.Uid;
                        State.Record("IM login " + req.Uid + (ok ? "" : " refused"));
                        c.Send(msg.Id, new LoginResponse { Result = ok, Description = ok ? "ok" : "bad token" });
                    }
                    else if (msg.Msg.Is(ChatRequest.Descriptor))
                    {
                        if (c.Uid == null) { c.Send(msg.Id, new ErrorResponse { ErrCode = 401, ErrMessage = "not logged in" }); continue; }
                        var req = msg.Msg.Unpack<ChatRequest>();
                        State.Record("IM chat " + c.Uid + " " + req.Type);
                        c.Send(msg.Id, new ChatResponse { IsReceived = true });
                        var note = new ChatNotification { Type = req.Type, SenderUid = c.Uid, Content = req.Content };
                        foreach (var other in Clients(req.Type == ChatRequestType.PersonMessage ? req.ReceiveUid : null))
                            other.Send(0, note);
                    }
                }
            }
            catch (Exception) { }
            finally
            {
                lock (imClients) imClients.Remove(c);
                c.Tcp.Close();
            }
        }

        /// <summary>The logged-in clients of a uid, or all of them when uid is null.</summary>
        ImClient[] Clients(string uid)
        {
            lock (imClients) return imClients.Where(c => c.Uid != null && (uid == null || c.Uid == uid)).ToArray();
        }

        /// <summary>Pushes a game notification to the target's clients.</summary>
        public void Notify(GameNotification n)
        {
            foreach (var c in Clients(n.TargetUid)) c.Send(0, n);
        }

        partial void StartExtras() => StartIm();
        partial void StopExtras() => StopIm();
    }
}
