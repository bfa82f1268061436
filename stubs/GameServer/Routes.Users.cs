// Stand-in for the game's servers (not their code): the users routes.
using System;
using System.Collections.Generic;
using System.Text;

namespace GameServer
{
    public partial class Server
    {
        public Dictionary<string, object> UserInfo(User u) => new Dictionary<string, object>
        {
            ["uid"] = u.Uid,
            ["username"] = u.Username,
            ["avatar"] = u.Avatar != "" ? u.Avatar : $"http://127.0.0.1:{Port}/img/avatar_{u.Uid}.png",
            ["gender"] = u.Gender,
            ["level"] = u.Level,
            ["novice_conf"] = u.NoviceConf,
            ["bag_max_conf"] = u.BagMaxConf,
            ["coins"] = u.Coins,
            ["pets"] = u.Pets,
            ["location"] = new Dictionary<string, object> { ["loc"] = new[] { u.Lng, u.Lat }, ["nation"] = "中国", ["province"] = "广东", ["city"] = u.City, ["district"] = "", ["regionPath"] = u.RegionPath },
        };

        partial void AddRoutes()
        {
            Route("api/users/info", r => UserInfo(r.User));
            Route("api/realname/manualcert", r =>
            {
                // The one multipart part "file": its name and bytes are kept.
                var text = Encoding.Latin1.GetString(r.Body);
                int nameAt = text.IndexOf("filename=\"", StringComparison.Ordinal);
                int start = text.IndexOf("\r\n\r\n", StringComparison.Ordinal);
                int end = text.LastIndexOf("\r\n--", StringComparison.Ordinal);
                if (nameAt < 0 || start < 0 || end < start) throw new ApiError(400, "no file");
                r.User.CertName = r["name"];
                r.User.CertFile = text.Substring(nameAt + 10, text.IndexOf('"', nameAt + 10) - nameAt - 10);
                r.User.CertBytes = end - start - 4;
                return null;
            });
            Route("api/users/follow", r =>
            {
                var to = State.Find(r["to_uid"]) ?? throw new ApiError(400, "no such user");
                lock (r.User.Follows) if (!r.User.Follows.Contains(to.Uid)) r.User.Follows.Add(to.Uid);
                return UserInfo(to);
            });
            Route("api/users/novice", r => { r.User.NoviceConf = r.Int("novice_conf"); return null; });
            Route("api/users/consumeCoin", r =>
            {
                var coin = r.User.Coins.Find(c => c[0] == r.Int("coin_id"));
                if (coin == null || coin[1] < r.Int("num")) throw new ApiError(400, "not enough coins");
                coin[1] -= r.Int("num");
                return UserInfo(r.User);
            });
            AddMoreRoutes();
        }
        partial void AddMoreRoutes();
    }
}
