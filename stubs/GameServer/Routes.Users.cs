// Stand-in for the game's servers (not their code): the users routes.
using System.Collections.Generic;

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
