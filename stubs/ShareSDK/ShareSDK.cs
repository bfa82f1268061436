// Stand-in for the ShareSDK sign-in and share service (not its code). Authorize answers Success with
// the account a setting names (GAME_SIGNIN_WECHAT="openid,unionid,headimgurl",
// GAME_SIGNIN_FACEBOOK="id,pictureurl", or the static Accounts table), and Cancel when none is set.
// MiniJSON.jsonEncode encodes for real.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

namespace cn.sharesdk.unity3d
{
    public enum PlatformType { Unknown = 0, SinaWeibo = 1, QQ = 24, Facebook = 10, WeChat = 22, WeChatMoments = 23, WeChatFavorites = 37, Instagram = 44 }
    public enum ResponseState { Begin = 0, Success = 1, Fail = 2, Cancel = 3 }
    public enum ContentType { Auto = 0, Text = 1, Image = 2, Webpage = 4, Music = 5, Video = 6, App = 7, File = 8 }

    public class ShareContent
    {
        readonly Hashtable fields = new Hashtable();
        public void SetText(string t) => fields["text"] = t;
        public void SetTitle(string t) => fields["title"] = t;
        public void SetUrl(string t) => fields["url"] = t;
        public void SetImageUrl(string t) => fields["imageUrl"] = t;
        public void SetShareType(int t) => fields["shareType"] = t;
        public void SetShareType(ContentType t) => fields["shareType"] = (int)t;
        public void SetShareContentCustomize(PlatformType type, ShareContent c) => fields["customize_" + (int)type] = c.GetContent();
        public Hashtable GetContent() => (Hashtable)fields.Clone();
    }

    public class ShareSDK : MonoBehaviour
    {
        public delegate void EventHandler(int reqID, ResponseState state, PlatformType type, Hashtable data);
        public EventHandler authHandler, shareHandler, showUserHandler;
        /// <summary>Signed-in account per platform; when a platform has none, the setting is read.</summary>
        public static readonly Dictionary<PlatformType, Hashtable> Accounts = new Dictionary<PlatformType, Hashtable>();
        /// <summary>Every share sent, with its platform.</summary>
        public static readonly List<(PlatformType type, Hashtable content)> Shared = new List<(PlatformType, Hashtable)>();
        int reqId;

        static Hashtable Account(PlatformType type)
        {
            if (Accounts.TryGetValue(type, out var a)) return a;
            if (type == PlatformType.WeChat && Environment.GetEnvironmentVariable("GAME_SIGNIN_WECHAT") is string w && w != "")
            {
                var p = w.Split(',');
                return new Hashtable { ["openid"] = p[0], ["unionid"] = p.ElementAtOrDefault(1) ?? p[0], ["headimgurl"] = p.ElementAtOrDefault(2) ?? "", ["nickname"] = p[0] };
            }
            if (type == PlatformType.Facebook && Environment.GetEnvironmentVariable("GAME_SIGNIN_FACEBOOK") is string f && f != "")
            {
                var p = f.Split(',');
                return new Hashtable { ["id"] = p[0], ["name"] = p[0], ["picture"] = new Hashtable { ["data"] = new Hashtable { ["url"] = p.ElementAtOrDefault(1) ?? "" } } };
            }
            return null;
        }
        void Answer(EventHandler h, PlatformType type, Hashtable data)
        {
            int id = ++reqId;
            Runtime.Post(() => h?.Invoke(id, data == null ? ResponseState.Cancel : ResponseState.Success, type, data));
        }
        public int Authorize(PlatformType type) { Answer(authHandler, type, Account(type) == null ? null : new Hashtable()); return reqId; }
        public int GetUserInfo(PlatformType type) { Answer(showUserHandler, type, Account(type)); return reqId; }
        public int ShareContent(PlatformType type, ShareContent content)
        {
            var c = content.GetContent();
            Shared.Add((type, c));
            Answer(shareHandler, type, c);
            return reqId;
        }
        /// <summary>
        /// Shares straight to the first platform given (Unknown for an empty array), with x and y
        /// ignored, where ShareSDK shows a menu from which the user picks a platform.
        /// </summary>
        public int ShowPlatformList(PlatformType[] types, ShareContent content, int x, int y) => ShareContent(types.FirstOrDefault(), content);
    }
}

/// <summary>The plugin's JSON helper: encodes Hashtables, lists, strings, numbers and booleans.</summary>
public static class MiniJSON
{
    public static string jsonEncode(object o)
    {
        var sb = new StringBuilder();
        Encode(o, sb);
        return sb.ToString();
    }
    static void Encode(object o, StringBuilder sb)
    {
        switch (o)
        {
            case null: sb.Append("null"); break;
            case string s: EncodeString(s, sb); break;
            case bool b: sb.Append(b ? "true" : "false"); break;
            case IDictionary d:
                sb.Append('{');
                bool first = true;
                foreach (DictionaryEntry e in d)
                {
                    if (!first) sb.Append(',');
                    first = false;
                    EncodeString(e.Key.ToString(), sb); sb.Append(':'); Encode(e.Value, sb);
                }
                sb.Append('}');
                break;
            case IEnumerable list:
                sb.Append('[');
                bool f2 = true;
                foreach (var x in list) { if (!f2) sb.Append(','); f2 = false; Encode(x, sb); }
                sb.Append(']');
                break;
            case IFormattable n: sb.Append(n.ToString(null, CultureInfo.InvariantCulture)); break;
            default: EncodeString(o.ToString(), sb); break;
        }
    }
    static void EncodeString(string s, StringBuilder sb)
    {
        sb.Append('"');
        foreach (var c in s)
        {
            switch (c)
            {
                case '"': sb.Append("\\\""); break;
                case '\\': sb.Append("\\\\"); break;
                case '\n': sb.Append("\\n"); break;
                case '\r': sb.Append("\\r"); break;
                case '\t': sb.Append("\\t"); break;
                default:
                    if (c < 32) sb.Append("\\u").Append(((int)c).ToString("x4"));
                    else sb.Append(c);
                    break;
            }
        }
        sb.Append('"');
    }
}
