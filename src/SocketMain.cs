/*
 * Manages named TCP connections that exchange length-prefixed protobuf ImMsg envelopes. Send packs
 * a message into an Any and gives it a random id; when a callback is given, it also queues a
 * Callback record. Update drains each client's complete messages and resolves their type from the
 * Any type URL. It then runs the typed listeners and the callback whose id matches, and resends or
 * expires callbacks that are past their deadline. Each Client connects and reads on background
 * threads and appends received bytes to a locked buffer. A failed read or write closes the socket,
 * drops that client's pending callbacks and connects again.
 */
using Im;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.Events;

public class SocketMain : MonoBehaviour
{
    /// <summary>
    /// Seconds a request waits for its reply before it is resent or given up. Each retry moves the
    /// deadline on by the same amount.
    /// </summary>
    const float OVER_TIME = 3;

    /// <summary>
    /// Keyed by client name. Dictionary.Add makes NewClient throw on a name that is already
    /// present.
    /// </summary>
    public static Dictionary<string, Client> clients = new Dictionary<string, Client>();
    /// <summary>
    /// Listeners by message type. Entries are stored as object because each list holds
    /// UnityAction&lt;T&gt; for its own T, and Update invokes them by reflection.
    /// </summary>
    static Dictionary<Type, List<object>> calls = new Dictionary<Type, List<object>>();
    /// <summary>
    /// Added to on the connect thread (login) and cleared on the read thread (reconnect), so every
    /// use holds its lock.
    /// </summary>
    private static List<Callback> callbacks = new List<Callback>();
    private static System.Random ids = new System.Random();

    /// <summary>
    /// Update calls this by reflection, with T set to the resolved message type. Any.Unpack throws
    /// if the packed type differs from T.
    /// </summary>
    public static T Unpack<T>(ImMsg msg) where T : Google.Protobuf.IMessage, new()
    {
        return msg.Msg.Unpack<T>();
    }

    public static void NewClient(string name, string ip, int port)
    {
        var client = new Client(ip, port);
        // The client is registered before it connects, so Update polls it from the start.
        // CheckMessage returns null until the connection is up.
        clients.Add(name, client);
        client.Connect();
    }

    public static void AddListener<T>(UnityAction<T> callback)
    {
        var type = typeof(T);
        if (!calls.ContainsKey(type))
        {
            calls.Add(type, new List<object>());
        }
        calls[type].Add(callback);
    }

    /// <summary>
    /// Needs an earlier AddListener for T; otherwise the dictionary lookup throws
    /// KeyNotFoundException.
    /// </summary>
    public static void RemoveListener<T>(UnityAction<T> callback)
    {
        var type = typeof(T);
        calls[type].Remove(callback);
    }

    /// <summary>
    /// True only for a registered client whose login reply has arrived.
    /// </summary>
    public static bool CanSend(string clientName)
    {
        if (!clients.ContainsKey(clientName))
        {
            return false;
        }
        if (!clients[clientName].logged)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Throws if clientName is not registered. With the default retry, a request with a callback is
    /// resent every 3 seconds until a reply arrives or a reconnect drops it.
    /// </summary>
    public static void Send(string clientName, Google.Protobuf.IMessage obj, UnityAction<Google.Protobuf.IMessage> callback = null, int retry = int.MaxValue)
    {
        Send(clients[clientName], obj, callback, retry);
    }

    private static void Send(Client client, Google.Protobuf.IMessage obj, UnityAction<Google.Protobuf.IMessage> callback, int retry)
    {
        var msg = new ImMsg
        {
            Msg = Google.Protobuf.WellKnownTypes.Any.Pack(obj)
        };
        // The id pairs a reply with its callback; it is a random int from one shared generator, so
        // two pending requests can rarely share an id and the first match wins.
        lock (ids) msg.Id = ids.Next();
        client.SendMessage(msg);
        // Without a callback nothing is tracked, so such a message is never resent.
        if (callback != null)
        {
            lock (callbacks) callbacks.Add(new Callback()
            {
                id = msg.Id,
                callback = callback,
                overTime = DateTime.Now.AddSeconds(OVER_TIME),
                client = client,
                msg = msg,
                retry = retry,
            });
        }
    }

    void Update()
    {
        foreach (var client in clients.Values)
        {
            ImMsg msg;
            // Drains every complete buffered message for this client before moving to the next
            // client.
            while ((msg = client.CheckMessage()) != null)
            {
                // An ImMsg with no Msg, such as an empty heartbeat, is skipped.
                if (msg.Msg != null)
                {
                    Type type = ResolveMessageType(msg.Msg.TypeUrl);
                    if (type == null)
                    {
                        // Messages of unresolved types are dropped, so any callback waiting on
                        // them stays queued until it times out.
                        continue;
                    }

                    //invoke event
                    var obj = typeof(SocketMain).GetMethod("Unpack", new[] { typeof(ImMsg) }).MakeGenericMethod(type).Invoke(null, new object[] { msg });
                    if (calls.ContainsKey(type))
                    {
                        // Copied to an array, so a listener that adds or removes listeners does
                        // not disturb this loop.
                        var commands = calls[type].ToArray();
                        foreach (var command in commands)
                        {
                            // Each entry is a UnityAction<T> whose T equals type, so Invoke(type)
                            // is found on it.
                            command.GetType().GetMethod("Invoke", new Type[] { type }).Invoke(command, new object[] { obj });
                        }
                    }

                    //invoke callback
                    Callback cb;
                    // Only the first pending callback with this id runs and is removed.
                    lock (callbacks) cb = callbacks.Find(m => m.id == msg.Id);
                    if (cb != null)
                    {
                        // Runs outside the lock.
                        cb.callback((Google.Protobuf.IMessage)obj);
                        lock (callbacks) callbacks.Remove(cb);
                    }

                }
            }
        }

        //callback timeout
        lock (callbacks)
        for (int i = 0; i < callbacks.Count; i++)
        {
            // The check decrements retry. With retry = 2 there are two resends, at about 3 and 6
            // seconds, and then callback(null) at about 9 seconds.
            if (callbacks[i].overTime < DateTime.Now)
            {
                var cell = callbacks[i];
                //retry
                if (cell.retry-- > 0)
                {
                    // The new deadline counts from the old deadline, not from now.
                    cell.overTime = cell.overTime.AddSeconds(OVER_TIME);
                    cell.client.SendMessage(cell.msg);
                }
                //OVERTIME
                else
                {
                    cell.callback(null);
                    // The i-- keeps the loop on the element that moves into slot i.
                    callbacks.RemoveAt(i--);
                }
            }
        }
    }

    private static Type ResolveMessageType(string typeUrl)
    {
        // "type.googleapis.com/Im.LoginRequest" gives "Im.LoginRequest". A URL with no slash gives
        // null.
        var parts = typeUrl.Split('/');
        if (parts.Length < 2)
        {
            return null;
        }
        // A name that is not assembly-qualified is searched only in the calling assembly and
        // mscorlib.
        var type = Type.GetType(parts[1]);
        // Only concrete IMessage types with a parameterless constructor pass. These match Unpack's
        // constraints, so MakeGenericMethod accepts the type.
        if (type == null || type.IsAbstract || !typeof(Google.Protobuf.IMessage).IsAssignableFrom(type) || type.GetConstructor(Type.EmptyTypes) == null)
        {
            return null;
        }
        return type;
    }

    /// <summary>
    /// Also clears the static client table, which outlives this component.
    /// </summary>
    void OnDestroy()
    {
        foreach (var client in clients.Values)
        {
            client.DisConnect();
        }
        clients.Clear();
    }

    public class Client
    {
        public bool logged = false;
        string ip;
        int port;
        TcpClient client;
        NetworkStream stream;
        /// <summary>
        /// Receive buffer for one BeginRead. Its bytes are appended to data before the next read
        /// starts.
        /// </summary>
        byte[] buffer = new byte[BUF_SIZE];
        /// <summary>
        /// Seconds since the last send. CheckMessage advances it and SendMessage resets it.
        /// </summary>
        float heartTime = 0;

        const int BUF_SIZE = 1024;
        public bool Connected {
            get
            {
                try
                {
                    // Any exception from the underlying client reads as not connected.
                    return client.Connected;
                }
                catch
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Buf2Data and TakeData replace the array, so its users lock dataLock instead.
        /// </summary>
        byte[] data = new byte[0];
        readonly object dataLock = new object();
        /// <summary>
        /// Set by DisConnect; a closed client connects no more.
        /// </summary>
        volatile bool closed;

        public Client(string ip, int port)
        {
            this.ip = ip;
            this.port = port;
        }     


        public void Connect()
        {
            // The watchdog and Reconnect both call Connect again; closed ends that cycle after
            // DisConnect.
            if (closed) return;
            logged = false;
            // tcp holds this attempt's client for the watchdog, since the client field is replaced
            // by each later attempt.
            var tcp = client = new TcpClient();

            var t = new Thread(() =>
            {
                LogManager.DebugLog("Socket-Connect:" + ip + ":" + port);
                // On .NET an exception left in a thread ends the process, so a failed connect is
                // caught here and retried after a pause.
                try
                {
                client.Connect(ip, port);
                }
                catch (Exception)
                {
                    LogManager.DebugLog("Socket-Connect:异常");
                    Thread.Sleep(1000);
                    // Returning ends the thread, so the watchdog's Join returns. It sees no
                    // connection and starts a new attempt, so failures retry about once a second.
                    return;
                }
                stream = client.GetStream();
                // Reading starts before login, so the login reply can be received.
                Read();
                Login();                
            });
            t.Start();


            // Watchdog: if the connection is not up after 5 seconds the attempt is closed and
            // Connect starts again, with no limit on attempts.
            var overTimeProc = new Thread(() =>
            {
                // Join returns early when the connect thread ends, whether it connected or failed.
                t.Join(5000);
                if (!tcp.Connected)
                {
                    tcp.Close();
                    Connect();
                }
            });
            overTimeProc.Start();
        }

        public void DisConnect()
        {
            // Set before disposing, so a watchdog or reconnect that runs afterwards does not start
            // a new attempt.
            closed = true;
            client.Dispose();
        }

        private void Login()
        {
            // Resent every 3 seconds until a reply arrives. Any reply with the matching id sets
            // logged, whatever its type.
            SocketMain.Send(this, new Im.LoginRequest() { Token = ServerMain.Token, Uid = ServerMain.UID }, (m) =>
            {
                logged = true;
            }, int.MaxValue);
        }


        private void Read()
        {
            // Each completed read appends its bytes and then starts the next read, so one read is
            // outstanding at a time.
            stream.BeginRead(buffer, 0, BUF_SIZE, (ar) =>
            {
                try{
                    var n = stream.EndRead(ar);
                    // Zero bytes means the peer closed the stream. This is handled like a read
                    // error and leads to a reconnect.
                    if (n == 0) throw new System.IO.EndOfStreamException();
                    Buf2Data(n);
                    Read();

                }
                catch{
                    LogManager.DebugLog("Socket-Read:异常");
                    Reconnect();
                }

            }, null);
        }

        public ImMsg CheckMessage()
        {
            // When not connected, returns null without advancing the heartbeat timer.
            if (!Connected) return null;
            // Frame time is added on every call. Update calls this once more per message drained,
            // so the 10-second heartbeat comes sooner while messages arrive.
            if ((heartTime += Time.deltaTime) > 10)
            {
                //推送空包当做心跳
                SendMessage(new ImMsg());
            }
            
            lock (dataLock)
            {
                // Example: a first byte of 0x05 followed by five body bytes gives length 5 and
                // lengthSize 1, so the message needs 6 buffered bytes.
                var cis = new Google.Protobuf.CodedInputStream(data);
                try
                {
                    // ReadLength throws when data has too few bytes for the varint, for example
                    // when data is empty. The catch then returns null.
                    var length = cis.ReadLength();
                    var lengthSize = Google.Protobuf.CodedOutputStream.ComputeLengthSize(length);
                    // A partial message stays buffered, and null is returned until more bytes
                    // arrive.
                    if (data.Length >= length + lengthSize)
                    {
                        // Drops the length prefix, then takes the body. TakeData locks dataLock
                        // again, which works because C# locks are reentrant.
                        TakeData(lengthSize);
                        return ImMsg.Parser.ParseFrom(TakeData(length));
                    }
                }
                catch
                {
                    //解析LENGTH出错
                }
                return null;
            }
        }

        public void SendMessage(ImMsg msg)
        {
            // Reset before the write, so a failed send also restarts the heartbeat count.
            heartTime = 0;
            try
            {
                // WriteMessage writes a varint length before the bytes, the same framing that
                // CheckMessage parses.
                var cos = new Google.Protobuf.CodedOutputStream(stream);
                cos.WriteMessage(msg);
                cos.Flush();
            }
            catch
            {
                LogManager.DebugLog("Socket-Write:异常");
                Reconnect();
            }
        }

        void Reconnect()
        {
            try
            {
                client.Close();
                // This client's pending callbacks are removed without being called, so those
                // requests get neither a reply nor a null timeout call.
                lock (callbacks) callbacks.RemoveAll(m => m.client == this);
                Connect();
            }
            catch
            {
                LogManager.DebugLog("重连失败");
            }
        }

        private void Buf2Data(int length)
        {
            lock (dataLock)
            {
                var oldBytes = data;
                // Example: 3 buffered bytes plus 4 new ones give a 7-byte array, with the old
                // bytes first.
                data = new byte[length + oldBytes.Length];
                Array.Copy(oldBytes, 0, data, 0, oldBytes.Length);
                Array.Copy(buffer, 0, data, oldBytes.Length, length);
            }
        }

        private byte[] TakeData(int length)
        {
            lock (dataLock)
            {
                var oldBytes = data;
                // Returns the first length bytes and keeps the rest; taking 1 of 7 leaves 6.
                // Callers keep length at or below data.Length.
                data = new byte[oldBytes.Length - length];
                Array.Copy(oldBytes, length, data, 0, data.Length);
                byte[] temp = new byte[length];
                Array.Copy(oldBytes, temp, length);
                return temp;
            }
        }
    }

    /// <summary>
    /// One pending request: its id, handler, deadline, owning client, retries left and the message
    /// to resend.
    /// </summary>
    public class Callback
    {
        public int id;
        public UnityAction<Google.Protobuf.IMessage> callback;
        public DateTime overTime;
        public Client client;
        public int retry;
        public ImMsg msg;
    }
}
