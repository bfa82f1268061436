// Stand-in for the game's servers (not their code): the items routes.
using System.Collections.Generic;

namespace GameServer
{
    public partial class Server
    {
        partial void AddGameRoutes()
        {
            Route("api/items/query", r => new Dictionary<string, object> { ["list"] = r.User.Items, ["totalCount"] = r.User.Items.Count, ["totalPage"] = 1 });
            AddItemRoutes();
        }
        partial void AddItemRoutes();
    }
}
