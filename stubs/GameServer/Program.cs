// Stand-in for the game server and the login/settings/pay HTTP server: the console entry point.
namespace GameServer
{
    public static class Program
    {
        /// <summary>Args: &lt;httpPort&gt; &lt;socketPort&gt; (default 18080 18081). Listens on 127.0.0.1 only; a typed line "broadcast &lt;text&gt;" sends a system notice to every online player; stops on another line (Enter; not on a closed input) or Ctrl+C.</summary>
        public static void Main(string[] args)
        {
            int httpPort = args.Length > 0 ? int.Parse(args[0]) : 18080;
            int socketPort = args.Length > 1 ? int.Parse(args[1]) : 18081;
            Server server = new Server();
            server.Start(httpPort, socketPort);
            ManualResetEvent stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
            new Thread(() =>
            {
                string line;
                while ((line = Console.In.ReadLine()) != null && line.StartsWith("broadcast "))
                {
                    lock (server.Sync)
                    {
                        server.Broadcast(line.Substring("broadcast ".Length));
                    }
                }
                if (line != null) stop.Set();
            }) { IsBackground = true }.Start();
            stop.WaitOne();
            server.Stop();
        }
    }
}
