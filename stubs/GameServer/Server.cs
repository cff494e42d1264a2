// Stand-in for the game server and the login/settings/pay HTTP server: the whole program, startable in-process by tests.
using System.Reflection;

namespace GameServer
{
    /// <summary>
    /// One area of the server (login, lobby, bank, room...). Every non-abstract subclass in this
    /// assembly is found when a Server is made and registers its HTTP paths and socket messages.
    /// </summary>
    public abstract class Area
    {
        /// <summary>ErrorDefine codes several areas answer with.</summary>
        public const int WRONG_PARAM = 2, LESS_COIN = 3;

        /// <summary>Set before Register.</summary>
        internal Server server;

        public abstract void Register();
    }

    public partial class Server
    {
        /// <summary>Every handler (HTTP and socket) runs under this lock, so areas share the state without races.</summary>
        public readonly object Sync = new object();

        public State State = new State();
        public GameData Data = new GameData();
        public HttpSide Http;
        public SocketSide Socket;

        /// <summary>Hooks between areas, raised under Sync: a session logged in (after TokenLogin's answers), took a seat (IntoShip answered), fired a paid shot.</summary>
        public Action<Session> LoggedIn, RoomEntered, ShotFired;

        /// <summary>One line per request and per message goes here (default: standard output).</summary>
        public TextWriter Out = Console.Out;

        public int HttpPort { get; private set; }
        public int SocketPort { get; private set; }

        public Server()
        {
            Http = new HttpSide(this);
            Socket = new SocketSide(this);
            foreach (Type type in typeof(Server).Assembly.GetTypes())
            {
                if (type.IsSubclassOf(typeof(Area)) && !type.IsAbstract)
                {
                    Area area = (Area)Activator.CreateInstance(type);
                    area.server = this;
                    area.Register();
                }
            }
        }

        public void Start(int httpPort, int socketPort)
        {
            HttpPort = httpPort;
            SocketPort = socketPort;
            Http.Start(httpPort);
            Socket.Start(socketPort);
            Print("[SERVER] HTTP on http://127.0.0.1:" + httpPort + "/ , socket on 127.0.0.1:" + socketPort);
        }

        public void Stop()
        {
            Http.Stop();
            Socket.Stop();
        }

        public void Print(string line)
        {
            lock (Out)
            {
                Out.WriteLine(line);
                Out.Flush();
            }
        }
    }
}
