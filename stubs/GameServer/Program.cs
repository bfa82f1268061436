// Stand-in for the game's servers (not their code), on 127.0.0.1 only. Usage:
//   GameServer [--port N] [--weixin-closed] [--user uid,token,key[,username[,wx:openid|fb:id|guest:name]]]...
using System;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = 8686;
            var server = new Server();
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--port") port = int.Parse(args[++i]);
                else if (args[i] == "--user") server.State.AddUser(args[++i]);
                else if (args[i] == "--weixin-closed") server.WeixinLoginOpen = false;
                else { Console.Error.WriteLine("unknown argument " + args[i]); return 2; }
            }
            server.Start(port);
            Console.WriteLine("GameServer stand-in on http://127.0.0.1:" + port + "/");
            var done = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; done.Set(); };
            AppDomain.CurrentDomain.ProcessExit += (s, e) => done.Set();
            done.WaitOne();
            server.Stop();
            return 0;
        }
    }
}
