// Stand-in for the game's servers (not their code): sign-in. The first sign-in of a WeChat openid,
// a Facebook id or a guest's randomId creates a user with no username (a new player).
using System;
using System.Collections.Generic;

namespace GameServer
{
    public partial class Server
    {
        /// <summary>What system/checkWeixinLoginOpen answers.</summary>
        public bool WeixinLoginOpen = true;
        int nextUid = 2001;

        Dictionary<string, object> Auth(User u) => new Dictionary<string, object> { ["uid"] = u.Uid, ["token"] = u.Token, ["key"] = u.Key };

        /// <summary>A new token and key for the account, made on each sign-in.</summary>
        User SignIn(string account, string avatar)
        {
            User u;
            lock (State.Accounts)
            {
                if (!State.Accounts.TryGetValue(account, out var uid))
                {
                    uid = (nextUid++).ToString();
                    State.Accounts[account] = uid;
                    State.AddUser(uid + ",t,k").Username = "";
                }
                u = State.Find(uid);
            }
            u.Avatar = avatar ?? u.Avatar;
            if (u.Token != "t") u.OldTokens.Add(u.Token);
            u.Token = Guid.NewGuid().ToString("N");
            u.Key = Guid.NewGuid().ToString("N").Substring(0, 16);
            return u;
        }

        partial void AddMoreRoutes()
        {
            Route("api/system/checkWeixinLoginOpen", r => WeixinLoginOpen, true);
            Route("login/weixinLoginForShareSDK", r => Auth(SignIn("wx:" + (r["openid"] ?? throw new ApiError(400, "no openid")), r["headimgurl"])), true);
            Route("login/facebookLoginForShareSDK", r => Auth(SignIn("fb:" + (r["facebookid"] ?? throw new ApiError(400, "no facebookid")), r["headimgurl"])), true);
            Route("login/guestLogin", r => Auth(SignIn("guest:" + (string.IsNullOrEmpty(r["randomId"]) ? throw new ApiError(400, "no randomId") : r["randomId"]), null)), true);
            Route("login/users/token", r =>
            {
                var u = State.Find(r["uid"]);
                if (u == null || u.Token != r["token"]) throw new ApiError(401, "token expired");
                u.OldTokens.Add(u.Token);
                u.Token = Guid.NewGuid().ToString("N");
                return Auth(u);
            }, true);
            Route("api/system/server/im", r => new Dictionary<string, object> { ["public_ip"] = "127.0.0.1", ["port"] = ImPort });
            AddGameRoutes();
        }
        partial void AddGameRoutes();
    }
}
