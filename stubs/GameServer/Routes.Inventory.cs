// Stand-in for the game's servers (not their code): fusion, discard and bag space, changing the
// user's items and coins.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace GameServer
{
    public partial class Server
    {
        /// <summary>Stars a fusion costs.</summary>
        public int FusionCost = 10;

        static List<Dictionary<string, object>> Picked(Request r)
        {
            var wanted = JsonSerializer.Deserialize<List<Dictionary<string, JsonElement>>>(r["items_json"] ?? "[]").Select(i => i["id"].GetString()).ToList();
            var items = wanted.Select(id => r.User.Items.FirstOrDefault(i => (string)i["id"] == id)).ToList();
            if (items.Contains(null)) throw new ApiError(400, "items not in the bag");
            return items;
        }
        static int[] Brill(Dictionary<string, object> i) => (int[])i["brill"];
        static int Int(Dictionary<string, object> i, string k) => Convert.ToInt32(i[k]);
        int[] Coin(User u, int id) => u.Coins.First(c => c[0] == id);

        partial void AddItemRoutes()
        {
            Route("api/items/merge/query", r =>
            {
                var items = Picked(r);
                bool ok = items.Count == 2 && items.All(i => Int(i, "type") == 1);
                var b = items.Last();
                return new Dictionary<string, object>
                {
                    ["fail_message"] = ok ? null : "只有两件法器可以融合",
                    ["consume"] = new[] { new[] { 3, FusionCost } },
                    ["merged_brill"] = new[] { Brill(b)[0] + 5, Brill(b)[1] + 10 },
                    ["merged_quality"] = Math.Min(5, items.Max(i => Int(i, "quality")) + 1),
                    ["chance"] = 7500,
                };
            });
            // The client's route is "items/merge/"; the trailing slash is dropped as for every path.
            Route("api/items/merge", r =>
            {
                var items = Picked(r);
                var stars = Coin(r.User, 3);
                if (stars[1] < FusionCost) throw new ApiError(400, "not enough stars");
                stars[1] -= FusionCost;
                var b = items.Last();
                r.User.Items.RemoveAll(items.Contains);
                var merged = new Dictionary<string, object>(b)
                {
                    ["id"] = r.User.Uid + "-m" + r.User.Items.Count + "-" + Environment.TickCount,
                    ["quality"] = Math.Min(5, items.Max(i => Int(i, "quality")) + 1),
                    ["brill"] = new[] { Brill(b)[0] + 5, Brill(b)[1] + 10 },
                    ["merged"] = Int(b, "merged") + 1,
                };
                r.User.Items.Add(merged);
                return new Dictionary<string, object>
                {
                    ["items"] = r.User.Items, ["coins"] = r.User.Coins, ["uid"] = r.User.Uid, ["bag_max_conf"] = r.User.BagMaxConf, ["merged_conf"] = Int(merged, "conf"),
                };
            });
            Route("api/items/sell", r =>
            {
                var items = Picked(r);
                r.User.Items.RemoveAll(items.Contains);
                return new int[0][];
            });
            Route("api/users/bagmax", r =>
            {
                // Each level costs ten stars a level, as the client's bag table says.
                int level = r.Int("bag_max_conf");
                if (level != r.User.BagMaxConf + 1) throw new ApiError(400, "one level at a time");
                var stars = Coin(r.User, 3);
                if (stars[1] < 10 * level) throw new ApiError(400, "not enough stars");
                stars[1] -= 10 * level;
                r.User.BagMaxConf = level;
                return null;
            });
        }
    }
}
