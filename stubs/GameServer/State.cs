// Stand-in for the game's servers (not their code): the small in-memory state the answers are
// computed from.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public class User
    {
        public string Uid, Token, Key, Username, Avatar = "";
        /// <summary>Tokens of earlier logins: using one means the account signed in elsewhere.</summary>
        public readonly List<string> OldTokens = new List<string>();
        public bool Frozen;
        /// <summary>The uids this user follows.</summary>
        public readonly List<string> Follows = new List<string>();
        /// <summary>The real-name certificate upload: the name given, the file's name and size.</summary>
        public string CertName, CertFile;
        public int CertBytes;
        public int Level = 1, NoviceConf, BagMaxConf = 1, Gender;
        public List<int[]> Coins = new List<int[]> { new[] { 1, 100 }, new[] { 2, 1000 }, new[] { 3, 50 }, new[] { 4, 5 } };
        public double Lat = 22.5431, Lng = 114.0579;
        public string City = "深圳";
        public int[] RegionPath = { 1, 44, 4403 };
        public List<Dictionary<string, object>> Pets = new List<Dictionary<string, object>>();
        /// <summary>The user's items, as items/query lists them.</summary>
        public List<Dictionary<string, object>> Items = new List<Dictionary<string, object>>();
    }

    public class State
    {
        readonly object gate = new object();
        public readonly Dictionary<string, User> Users = new Dictionary<string, User>();
        /// <summary>While set, every request is answered 203 with this notice.</summary>
        public string Maintenance;
        /// <summary>Every request seen, "METHOD path", in order.</summary>
        public readonly List<string> Requests = new List<string>();

        /// <summary>Sign-in accounts ("wx:openid", "fb:id", "guest:name") to uids.</summary>
        public readonly Dictionary<string, string> Accounts = new Dictionary<string, string>();

        /// <summary>Adds a user from "uid,token,key[,username[,account]]"; the account is "wx:openid", "fb:id" or "guest:name".</summary>
        public User AddUser(string spec)
        {
            var p = spec.Split(',');
            var u = new User { Uid = p[0], Token = p[1], Key = p[2], Username = p.Length > 3 ? p[3] : "player" + p[0] };
            if (p.Length > 4) lock (Accounts) Accounts[p[4]] = u.Uid;
            u.Pets.Add(new Dictionary<string, object> { ["id"] = "pet" + u.Uid, ["uid"] = u.Uid, ["name"] = "Momo", ["breed"] = 1, ["star"] = 1, ["total_star"] = 1 });
            // A starting bag: artifacts (type 1) of schools 1 to 3 and two treasures (type 2).
            foreach (var (conf, school, type, quality) in new[] { (10001, 1, 1, 1), (10002, 1, 1, 3), (10003, 2, 1, 2), (10005, 3, 1, 1), (10101, 0, 2, 1), (10102, 0, 2, 2) })
                u.Items.Add(new Dictionary<string, object>
                {
                    ["id"] = u.Uid + "-" + (u.Items.Count + 1), ["conf"] = conf, ["school"] = school, ["type"] = type, ["quality"] = quality,
                    ["quantity"] = 1, ["score"] = 0, ["uid"] = u.Uid, ["brill"] = new[] { quality * 10, quality * 20 }, ["cd"] = 30, ["merged"] = 0,
                });
            lock (gate) Users[u.Uid] = u;
            return u;
        }

        public User Find(string uid) { lock (gate) return uid != null && Users.TryGetValue(uid, out var u) ? u : null; }

        public void Record(string line) { lock (gate) Requests.Add(line); }
        public string[] RequestLog() { lock (gate) return Requests.ToArray(); }
    }
}
