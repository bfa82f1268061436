/*
 * Queues outgoing chat messages and stores incoming ones by chat type. All of this state is
 * static, so it is shared by every instance. Send only adds a message to sendList. Each frame,
 * Update checks whether the "chat" socket can send and, if so, SendMsgs hands each unsent message
 * to the socket once. The reply to a message removes it from the queue, and an error reply is
 * shown to the user. Chat notifications, subscribed to in Start, go through AddMessage: it files
 * each one under its type and then raises OnMessage.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.Events;
using Google.Protobuf;

using UnityEngine.UI;

public class ChatMain : MonoBehaviour
{
    public class Message
    {
        public string content;
        public Im.ChatRequestType type;
        /// <summary>
        /// Set once the message has been handed to the socket, so later frames skip it while it
        /// waits for its reply.
        /// </summary>
        public bool sended = false;
        public string uid;
        public string target;
    }
    /// <summary>
    /// Messages stay here from Send until their server reply arrives, whether the send worked or
    /// not.
    /// </summary>
    static List<Message> sendList = new List<Message>();
    static Dictionary<Im.ChatRequestType, List<Message>> recvList = new Dictionary<Im.ChatRequestType, List<Message>>();

    public static event UnityAction<Message> OnMessage;

    public static void Send(string msg, Im.ChatRequestType channel, string target = null)
    {
        Message m = new Message { content = msg, type = channel, uid = ServerMain.UID, target = target };
        sendList.Add(m);
    }

    /// <summary>
    /// Returns null when the type has no list yet or its list is empty.
    /// </summary>
    public static Message GetLastMessage(Im.ChatRequestType type)
    {
        if (recvList.ContainsKey(type))
        {
            if (recvList[type].Count > 0)
            {
                return recvList[type][recvList[type].Count - 1];
            }
        }
        return null;
    }

    /// <summary>
    /// Creates and stores an empty list on the first call for a type, so callers keep the same list
    /// object that AddMessage fills later.
    /// </summary>
    public static List<Message> GetALLMessage(Im.ChatRequestType type)
    {
        if (!recvList.ContainsKey(type))
        {
            recvList.Add(type, new List<Message>());
        }
        return recvList[type];
    }

    static void AddMessage(Message msg)
    {
        if (!recvList.ContainsKey(msg.type))
        {
            recvList.Add(msg.type, new List<Message>());
        }
        recvList[msg.type].Add(msg);
        // Listeners are raised only after the message is stored, so GetLastMessage already returns
        // it inside a handler.
        if (OnMessage != null)
        {
            OnMessage(msg);
        }
    }

    void Start()
    {
        SocketMain.AddListener<Im.ChatNotification>(OnChatNotify);
    }


    void Update()
    {
        // While the socket cannot send, queued messages just wait in sendList for a later frame.
        if (SocketMain.CanSend("chat"))
        {
            SendMsgs();
        }
    }
    void SendMsgs()
    {
        foreach (var m in sendList)
        {
            if (!m.sended)
            {
                SocketMain.Send("chat", new Im.ChatRequest
                {
                    Type = m.type,
                    Content = ByteString.CopyFromUtf8(m.content),
                    // A proto3 string cannot be null: no target (a world message) goes as "".
                    ReceiveUid = m.target ?? ""
                }, (IMessage re) =>
                {
                    if (re is Im.ErrorResponse)
                    {
                        UIMain.ShowMessage((re as Im.ErrorResponse).ErrMessage);
                    }
                    sendList.Remove(m);
                }, int.MaxValue);
                m.sended = true;
            }
        }
    }

    void OnChatNotify(Im.ChatNotification notify)
    {
        // Incoming messages carry no target, and their sended flag stays false.
        AddMessage(new Message()
        {
            content = notify.Content.ToStringUtf8(),
            type = notify.Type,
            uid = notify.SenderUid,
        });
    }
}
