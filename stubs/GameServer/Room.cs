// Stand-in for the game server's fishing rooms: four seats, the fish swimming in the room (made on a
// timer along the data's path ids), the fish tide, and sending a message to everybody seated.
using System.Text.Json.Nodes;

namespace GameServer
{
    public partial class State
    {
        /// <summary>Every room made so far; a room keeps its place when it empties.</summary>
        public List<Room> Rooms = new List<Room>();
        /// <summary>Seconds between two fish groups in a room with players (0: none on the timer, as tests make their own with Room.Spawn).</summary>
        public double FishSeconds = 1.5;
        /// <summary>Seconds from a room's first player (or the end of a tide) to its next fish tide (0: never on the timer).</summary>
        public double FormationEverySeconds = 180;
        /// <summary>How long a fish tide lasts; its fish are off the screen by then.</summary>
        public double FormationSeconds = 26;
        /// <summary>Seconds a fish stays catchable after it was made (its path is swum well before).</summary>
        public double FishLifeSeconds = 60;
        /// <summary>The hit draw: a hit fish dies when Draw() is below its death rate. Tests may fix it.</summary>
        public Func<double> Draw = () => Random.Shared.NextDouble();
    }

    /// <summary>One fish the server made and nobody has caught yet.</summary>
    public class Fish
    {
        public string Id;
        public string Type;
        public int Sign;
        public DateTime Ends;
    }

    public class Room
    {
        /// <summary>SceneDetailType names by number (the IntoShip argument): PVENewbie = 1 .. PVEMasterII = 10.</summary>
        public static readonly string[] SceneNames = { "", "PVENewbie", "PVEMiddle", "PVEPro", "PVPSpeedNewbie", "PVPSpeedMiddle", "PVPSpeedPro", "PVPSpeedMaster", "PVPGrandPrize", "PVEMasterI", "PVEMasterII" };

        public readonly Server Server;
        public readonly int SceneType;
        public readonly JsonNode Scene;
        public readonly Session[] Seats = new Session[4];
        public readonly Dictionary<string, Fish> Fishes = new Dictionary<string, Fish>();
        public string FormationId;
        public DateTime FormationEnds;
        public DateTime NextFish;
        public DateTime NextFormation;
        private int nextFishId = 1;

        public Room(Server server, int sceneType, JsonNode scene)
        {
            Server = server;
            SceneType = sceneType;
            Scene = scene;
        }

        public int GunRatio
        {
            get { return Math.Max(1, (int)GameData.Number(Scene["gunRatio"])); }
        }

        public IEnumerable<Session> Players
        {
            get { return Seats.Where(s => s != null); }
        }

        /// <summary>Sends to everybody seated, but the one left out.</summary>
        public void Send(string type, object fields, Session except = null)
        {
            foreach (Session session in Players)
            {
                if (session != except)
                {
                    session.Send(type, 0, fields);
                }
            }
        }

        /// <summary>Makes count fish of one type along a path id (fish i takes the path's i-th lane) and tells the room.</summary>
        public Fish[] Spawn(string fishType, string pathId, int count, int sign = 0)
        {
            Fish[] made = new Fish[count];
            for (int i = 0; i < count; i++)
            {
                made[i] = new Fish { Id = (nextFishId++).ToString(), Type = fishType, Sign = sign, Ends = DateTime.UtcNow.AddSeconds(Server.State.FishLifeSeconds) };
                Fishes[made[i].Id] = made[i];
            }
            Send("FishCreate", new { fishType, pathId, ids = made.Select(f => f.Id).ToArray(), signs = made.Select(f => f.Sign.ToString()).ToArray() });
            return made;
        }

        /// <summary>A random group: small fish most often, a lane count up to the path's, now and then a drop sign.</summary>
        public void SpawnRandom()
        {
            JsonArray fishInfoes = Server.Data.List(Server.Data.Database, "fishInfoes");
            double roll = Random.Shared.NextDouble();
            string size = roll < 0.6 ? "Small" : roll < 0.9 ? "Middle" : "Large";
            JsonNode[] types = fishInfoes.Where(f => (string)f["size"] == size).ToArray();
            // Path ids start with their fish size's initial (S01, M01, L01).
            JsonNode[] paths = Server.Data.List(Server.Data.Database, "pathInfoes").Where(p => ((string)p["id"]).StartsWith(size.Substring(0, 1))).ToArray();
            if (types.Length == 0 || paths.Length == 0)
            {
                return;
            }
            JsonNode path = paths[Random.Shared.Next(paths.Length)];
            int lanes = Math.Max(1, (path["assignList"] as JsonArray ?? new JsonArray()).Count);
            int sign = Random.Shared.Next(10) == 0 ? Random.Shared.Next(1, 5) : 0;
            Spawn((string)types[Random.Shared.Next(types.Length)]["id"], (string)path["id"], Random.Shared.Next(1, lanes + 1), sign);
        }

        /// <summary>
        /// Starts the fish tide: the fish swimming now are gone for the server (the clients speed them
        /// away), the tide's fish take a block of ids from fishIdStart, laid out per fish type as the
        /// formation lists them.
        /// </summary>
        public void StartFormation(string formationId = "Formation01")
        {
            JsonNode formation = Formations().FirstOrDefault(f => (string)f["id"] == formationId);
            if (formation == null)
            {
                return;
            }
            Fishes.Clear();
            int fishIdStart = nextFishId;
            int sign = formation["isDiamondGroup"] != null && (bool)formation["isDiamondGroup"] ? 1 : 0;
            foreach (JsonNode count in formation["fishCount"] as JsonArray ?? new JsonArray())
            {
                for (int i = 0; i < (int)GameData.Number(count["count"]); i++)
                {
                    string id = (nextFishId++).ToString();
                    Fishes[id] = new Fish { Id = id, Type = (string)count["id"], Sign = sign, Ends = DateTime.UtcNow.AddSeconds(Server.State.FormationSeconds) };
                }
            }
            FormationId = formationId;
            FormationEnds = DateTime.UtcNow.AddSeconds(Server.State.FormationSeconds);
            Send("FormationStart", new { formationId, fishIdStart, seconds = Server.State.FormationSeconds });
        }

        public void EndFormation()
        {
            if (FormationId == null)
            {
                return;
            }
            FormationId = null;
            Fishes.Clear();
            NextFormation = DateTime.UtcNow.AddSeconds(Server.State.FormationEverySeconds);
            Send("FormationEnd", new { });
        }

        /// <summary>The formations of the client's fish-tide prefab (Prefab/Game/FishFormaitionManager).</summary>
        JsonArray Formations()
        {
            string path = Path.Combine(Server.Data.Directory, "..", "Prefab", "Game", "FishFormaitionManager.json");
            JsonNode prefab = File.Exists(path) ? JsonNode.Parse(File.ReadAllText(path)) : null;
            JsonNode manager = prefab == null ? null : (prefab["components"] as JsonArray).FirstOrDefault(c => (string)c["type"] == "FishFormaitionManager");
            return manager == null ? new JsonArray() : manager["fields"]["formationList"] as JsonArray ?? new JsonArray();
        }

        /// <summary>Runs on the server's timer (under Server.Sync) while somebody is seated.</summary>
        public void Tick(DateTime now)
        {
            foreach (Fish fish in Fishes.Values.Where(f => f.Ends <= now).ToArray())
            {
                Fishes.Remove(fish.Id);
            }
            foreach (Session session in Players)
            {
                if (session.RageEnds != DateTime.MinValue && session.RageEnds <= now)
                {
                    session.RageEnds = DateTime.MinValue;
                    Send("SkillUse", new { userId = session.Account.UserId, skill = 3, on = false }, session);
                }
            }
            if (FormationId != null)
            {
                if (now >= FormationEnds)
                {
                    EndFormation();
                }
                return;
            }
            if (Server.State.FormationEverySeconds > 0 && now >= NextFormation)
            {
                StartFormation();
                return;
            }
            if (Server.State.FishSeconds > 0 && now >= NextFish)
            {
                NextFish = now.AddSeconds(Server.State.FishSeconds);
                SpawnRandom();
            }
        }
    }
}
