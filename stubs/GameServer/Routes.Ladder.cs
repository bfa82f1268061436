// Stand-in for the game's servers (not their code): region ladders. A region's players are the
// users living there and a few computed ones; ten players make a star site, held by the first.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public partial class Server
    {
        /// <summary>The region tree: parent id to (id, Chinese name, English name).</summary>
        public readonly Dictionary<int, (int id, string zh, string en)[]> Regions = new Dictionary<int, (int, string, string)[]>
        {
            [1] = new[] { (44, "广东", "Guangdong") },
            [7] = new[] { (44, "广东", "Guangdong") },
            [44] = new[] { (4403, "深圳", "Shenzhen"), (4401, "广州", "Guangzhou") },
        };
        /// <summary>How many computed players each region has besides its users.</summary>
        public readonly Dictionary<int, int> RegionPlayers = new Dictionary<int, int> { [4403] = 24 };
        /// <summary>Every join: (site id, challenger uid, item ids).</summary>
        public readonly List<(string site, string uid, string[] items)> Joins = new List<(string, string, string[])>();
        /// <summary>Every watch: (site id, holder uid, watcher uid).</summary>
        public readonly List<(string site, string holder, string watcher)> Watches = new List<(string, string, string)>();

        User Bot(int region, int i) => new User
        {
            Uid = "r" + region + "-" + i, Username = "player" + region + "-" + i,
            Pets = { new Dictionary<string, object> { ["id"] = "p" + i, ["name"] = "pet" + i, ["breed"] = 1 + i % 2, ["star"] = 1, ["total_star"] = 100 - i } },
        };

        /// <summary>The region's players, most stars first.</summary>
        List<User> Ladder(int region)
        {
            var users = State.Users.Values.Where(u => u.RegionPath.Contains(region)).ToList();
            users.AddRange(Enumerable.Range(0, RegionPlayers.TryGetValue(region, out var n) ? n : 0).Select(i => Bot(region, i)));
            return users.OrderByDescending(u => Stars(u)).ThenBy(u => u.Uid).ToList();
        }
        static int Stars(User u) => u.Pets.Sum(p => Convert.ToInt32(p["total_star"]));

        Dictionary<string, object> Rank(User u) => new Dictionary<string, object>
        {
            ["name"] = u.Pets[0]["name"], ["bread"] = u.Pets[0]["breed"], ["star"] = u.Pets[0]["star"], ["total_star"] = Stars(u), ["user"] = UserInfo(u),
        };

        public Dictionary<string, object> Site(int region, int page, List<User> ladder)
        {
            var holder = ladder[(page - 1) * 10];
            Dictionary<string, object> Side(User u) => new Dictionary<string, object> { ["user"] = UserInfo(u), ["pop"] = Stars(u) * 10, ["items"] = new object[0] };
            // The second site's holder is being challenged by its second player (status 3).
            bool fighting = page == 2 && ladder.Count > 11;
            return new Dictionary<string, object>
            {
                ["id"] = "s" + region + "-" + page, ["name"] = "星址" + page, ["site_name"] = "site" + page, ["status"] = fighting ? 3 : 1, ["rank"] = page,
                ["winner"] = Side(holder),
                ["match"] = fighting ? new Dictionary<string, object> { ["winner"] = Side(holder), ["challenger"] = Side(ladder[11]) } : null,
            };
        }

        partial void AddLadderRoutes()
        {
            Route("api/ranks/region", r =>
            {
                int region = r.Int("regionId");
                var ladder = Ladder(region);
                int total = ladder.Count, pages = (total + 9) / 10;
                int userRank = ladder.FindIndex(u => u.Uid == r.User.Uid) + 1;
                int page = userRank > 0 ? (userRank - 1) / 10 + 1 : 1;
                int start = r.Int("pageStart"), end = r.Int("pageEnd");
                if (start == -1) start = end = 1;                                   // the novice view: the first site
                else if (start == 0) { start = Math.Max(1, page - 1); end = page + 1; } // around the player's page
                end = Math.Min(end, pages);
                var rank = new List<object>();
                var sites = new List<object>();
                for (int p = start; p <= end; p++)
                {
                    rank.AddRange(ladder.Skip((p - 1) * 10).Take(10).Select(Rank));
                    sites.Add(Site(region, p, ladder));
                }
                return new Dictionary<string, object>
                {
                    ["user_rank"] = userRank, ["page_number"] = page, ["total_count"] = total,
                    ["refresh_ts"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds(), ["rank"] = rank, ["star_sites"] = sites,
                };
            });
            Route("api/regions/parent/query", r =>
                (Regions.TryGetValue(r.Int("parent_id"), out var list) ? list : new (int, string, string)[0])
                    .Select(x => new Dictionary<string, object> { ["id"] = x.Item1, ["parent_id"] = r.Int("parent_id"), ["name_zh_cn"] = x.Item2, ["name_en_us"] = x.Item3 }).ToArray());
            Route("api/starloc/join", r =>
            {
                // The chosen items leave the bag and go with the challenger; the holder hears of it.
                var parts = (r["star_id"] ?? "").TrimStart('s').Split('-');
                if (parts.Length != 2) throw new ApiError(400, "no such site");
                var ladder = Ladder(int.Parse(parts[0]));
                var site = Site(int.Parse(parts[0]), int.Parse(parts[1]), ladder);
                var ids = (r["items"] ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries);
                var items = r.User.Items.Where(i => ids.Contains((string)i["id"])).ToList();
                if (items.Count != ids.Length) throw new ApiError(400, "items not in the bag");
                r.User.Items.RemoveAll(items.Contains);
                site["status"] = 3;
                site["challenger"] = new Dictionary<string, object> { ["user"] = UserInfo(r.User), ["pop"] = Stars(r.User) * 10, ["items"] = items };
                var holder = (Dictionary<string, object>)((Dictionary<string, object>)site["winner"])["user"];
                lock (Joins) Joins.Add((r["star_id"], r.User.Uid, ids));
                Notify(new Im.GameNotification
                {
                    TargetUid = (string)holder["uid"], Type = Im.GameNotificationType.StarChallengeStart, Content = r.User.Username + "挑战了你的" + site["name"],
                    SenderUid = r.User.Uid, SenderUsername = r.User.Username,
                });
                return site;
            });
            Route("api/starloc/watch", r =>
            {
                // As the server does: the uid sent must be the site's holder.
                var parts = (r["star_id"] ?? "").TrimStart('s').Split('-');
                if (parts.Length != 2) throw new ApiError(400, "no such site");
                var ladder = Ladder(int.Parse(parts[0]));
                int page = int.Parse(parts[1]);
                if (page < 1 || (page - 1) * 10 >= ladder.Count) throw new ApiError(400, "no such site");
                var holder = ladder[(page - 1) * 10].Uid;
                if (r["star_uid"] != holder) throw new ApiError(400, "the site is not held by " + r["star_uid"]);
                lock (Watches) Watches.Add((r["star_id"], holder, r.User.Uid));
                return null;
            });
        }
        partial void AddLadderRoutes();
    }
}
