// Stand-in for the game server's socket side: one JSON object per line, a session per connection.
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace GameServer
{
    /// <summary>One client message: {"type":"&lt;NetMessageType&gt;","args":[...]}.</summary>
    public class Message
    {
        public Session Session;
        public string Type;
        public JsonElement[] Args;

        /// <summary>The argument as text (numbers as their digits, null and absent as null).</summary>
        public string Str(int index)
        {
            if (index >= Args.Length || Args[index].ValueKind == JsonValueKind.Null)
            {
                return null;
            }
            return Args[index].ValueKind == JsonValueKind.String ? Args[index].GetString() : Args[index].GetRawText();
        }

        /// <summary>The argument as a number; some callers send numbers as strings ("12", "1").</summary>
        public int Int(int index)
        {
            return (int)GameData.Number(Str(index));
        }
    }

    public partial class Session
    {
        public int Id;
        public Server Server;
        /// <summary>Set by TokenLogin.</summary>
        public Account Account;
        public bool Closed;

        private TcpClient client;
        private Stream stream;

        public static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions
        {
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
            IncludeFields = true,
        };

        /// <summary>A value (an object, a JSON node) as JSON text, written as the messages are.</summary>
        public static string Json(object value)
        {
            return JsonSerializer.Serialize(value, JsonOptions);
        }

        public Session(Server server, TcpClient client, int id)
        {
            Server = server;
            this.client = client;
            stream = client.GetStream();
            Id = id;
        }

        /// <summary>
        /// Sends {"type":type,"code":code,...fields}. fields is any object whose public fields or
        /// properties (or dictionary entries) become the message's fields.
        /// </summary>
        public void Send(string type, int code = 0, object fields = null)
        {
            JsonObject message = new JsonObject();
            message["type"] = type;
            message["code"] = code;
            if (fields != null)
            {
                JsonObject extra = (JsonObject)JsonSerializer.SerializeToNode(fields, fields.GetType(), JsonOptions);
                foreach (KeyValuePair<string, JsonNode> pair in extra)
                {
                    message[pair.Key] = pair.Value == null ? null : pair.Value.DeepClone();
                }
            }
            string line = message.ToJsonString(JsonOptions);
            Server.Print("[SOCKET " + Name + "] <- " + (line.Length > 300 ? line.Substring(0, 300) + "..." : line));
            byte[] bytes = Encoding.UTF8.GetBytes(line + "\n");
            try
            {
                lock (this)
                {
                    stream.Write(bytes, 0, bytes.Length);
                }
            }
            catch (Exception)
            {
                Close();
            }
        }

        public string Name
        {
            get { return "#" + Id + (Account != null ? " " + Account.UserId : string.Empty); }
        }

        public void Close()
        {
            Closed = true;
            client.Close();
        }

        internal void ReadLoop()
        {
            StreamReader reader = new StreamReader(stream, new UTF8Encoding(false));
            try
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    if (line.Trim().Length > 0)
                    {
                        Server.Socket.Dispatch(this, line);
                    }
                }
            }
            catch (Exception)
            {
            }
            Close();
            Server.Socket.Ended(this);
        }
    }

    public class SocketSide
    {
        private readonly Server server;
        private readonly Dictionary<string, Action<Session, Message>> handlers = new Dictionary<string, Action<Session, Message>>();
        private readonly List<Message> received = new List<Message>();
        private readonly List<Session> sessions = new List<Session>();
        private TcpListener listener;
        private int nextId;

        /// <summary>Raised (under Server.Sync) when a connection ends, e.g. to take the player out of a room.</summary>
        public event Action<Session> SessionEnded;

        public SocketSide(Server server)
        {
            this.server = server;
        }

        /// <summary>Registers the handler of a message type (a NetMessageType name).</summary>
        public void On(string type, Action<Session, Message> handler)
        {
            handlers[type] = handler;
        }

        /// <summary>Every message received so far (a copy).</summary>
        public Message[] Received()
        {
            lock (received)
            {
                return received.ToArray();
            }
        }

        /// <summary>The open sessions (a copy).</summary>
        public Session[] Sessions()
        {
            lock (sessions)
            {
                return sessions.ToArray();
            }
        }

        public void Start(int port)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            new Thread(acceptLoop) { IsBackground = true, Name = "GameServer socket" }.Start();
        }

        public void Stop()
        {
            if (listener != null)
            {
                listener.Stop();
                listener = null;
            }
            foreach (Session session in Sessions())
            {
                session.Close();
            }
        }

        void acceptLoop()
        {
            TcpListener own = listener;
            while (true)
            {
                TcpClient client;
                try
                {
                    client = own.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                Session session = new Session(server, client, Interlocked.Increment(ref nextId));
                lock (sessions)
                {
                    sessions.Add(session);
                }
                server.Print("[SOCKET " + session.Name + "] connected");
                new Thread(session.ReadLoop) { IsBackground = true, Name = "GameServer session " + session.Id }.Start();
            }
        }

        internal void Dispatch(Session session, string line)
        {
            Message message = new Message();
            message.Session = session;
            try
            {
                using (JsonDocument document = JsonDocument.Parse(line))
                {
                    message.Type = document.RootElement.GetProperty("type").GetString();
                    JsonElement args;
                    message.Args = document.RootElement.TryGetProperty("args", out args) && args.ValueKind == JsonValueKind.Array
                        ? args.EnumerateArray().Select(a => a.Clone()).ToArray()
                        : new JsonElement[0];
                }
            }
            catch (Exception)
            {
                server.Print("[SOCKET " + session.Name + "] bad line: " + line);
                return;
            }
            lock (received)
            {
                received.Add(message);
            }
            server.Print("[SOCKET " + session.Name + "] -> " + line);

            Action<Session, Message> handler;
            if (!handlers.TryGetValue(message.Type, out handler))
            {
                server.Print("[SOCKET " + session.Name + "] no handler for " + message.Type);
                return;
            }
            try
            {
                lock (server.Sync)
                {
                    handler(session, message);
                }
            }
            catch (Exception e)
            {
                server.Print("[SOCKET " + session.Name + "] handler failed: " + e);
            }
        }

        internal void Ended(Session session)
        {
            lock (sessions)
            {
                sessions.Remove(session);
            }
            server.Print("[SOCKET " + session.Name + "] closed");
            lock (server.Sync)
            {
                SessionEnded?.Invoke(session);
            }
        }
    }
}
