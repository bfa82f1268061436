// Stand-in for the game's servers (not their code): the items routes.
using System.Collections.Generic;

namespace GameServer
{
    public partial class Server
    {
        /// <summary>The hearts the charity has collected.</summary>
        public int CharityHearts = 1314;
        partial void AddGameRoutes()
        {
            Route("api/system/charity", r => CharityHearts);
            Route("api/items/query", r => new Dictionary<string, object> { ["list"] = r.User.Items, ["totalCount"] = r.User.Items.Count, ["totalPage"] = 1 });
            AddItemRoutes();
            AddLadderRoutes();
        }
        partial void AddItemRoutes();
    }
}
