// Stand-in for the game server's fishing-room messages: entering and leaving, shots paid by gun
// value, hits decided by a random draw against the fish's death rate, skills, torpedoes, chat, the
// fish lottery and levels. Robots are the client's own: the server never hears of them.
using System.Text.Json.Nodes;

namespace GameServer
{
    public partial class Session
    {
        public Room Room;
        public int Seat;
        /// <summary>Bullets in flight: id -> (gun value, rage multiplier) they were paid with.</summary>
        public Dictionary<string, (int Gun, int Rage)> Bullets = new Dictionary<string, (int, int)>();
        /// <summary>Torpedoes fired and not yet exploded: sign -> torpedo item id.</summary>
        public Dictionary<string, string> Torpedoes = new Dictionary<string, string>();
        public DateTime RageEnds = DateTime.MinValue;
    }

    public class RoomArea : Area
    {
        const int LESS_ITEM = 5, SKILL_USE_LESS_DIAMOND = 251, INROOM_ERROR = 502;
        static readonly string[] skillItems = { "", "TOOLSLOCK", "TOOLSAUTO", "TOOLSRAGE" };

        Timer timer;

        public override void Register()
        {
            server.Socket.On("IntoShip", IntoShip);
            server.Socket.On("LeftShip", (session, message) => Leave(session));
            server.Socket.SessionEnded += Leave;
            server.Socket.On("Shoot", Shoot);
            server.Socket.On("BulletHit", BulletHit);
            server.Socket.On("LockFish", (session, message) => Relay(session, "LockFish", new { userId = session.Account.UserId, fishId = message.Str(0) }));
            server.Socket.On("SkillUse", SkillUse);
            server.Socket.On("ShootTorpedo", ShootTorpedo);
            server.Socket.On("TorpedoHit", TorpedoHit);
            server.Socket.On("Chat", Chat);
            server.Socket.On("Lottery", Lottery);
            server.Socket.On("RoomCount", (session, message) => session.Send("RoomCount", 0, new { counts = Enumerable.Range(1, 8).Select(type => server.State.Rooms.Where(r => r.SceneType == type).Sum(r => r.Players.Count())).ToArray() }));
        }

        #region Seats

        /// <summary>IntoShip(sceneDetailType): the first free seat of a room of that type (a new room when all are full).</summary>
        void IntoShip(Session session, Message message)
        {
            Account account = session.Account;
            int type = message.Int(0);
            string name = type > 0 && type < Room.SceneNames.Length ? Room.SceneNames[type] : null;
            JsonNode scene = server.Data.Row("sceneInfoes", "type", name);
            if (scene == null)
            {
                session.Send("IntoShip", WRONG_PARAM);
                return;
            }
            if (account.MaxGunValue < (int)GameData.Number(scene["minGunValue"]))
            {
                session.Send("IntoShip", INROOM_ERROR);
                return;
            }
            Leave(session);
            Room room = server.State.Rooms.FirstOrDefault(r => r.SceneType == type && r.Seats.Contains(null));
            if (room == null)
            {
                room = new Room(server, type, scene);
                server.State.Rooms.Add(room);
            }
            if (!room.Players.Any())
            {
                room.NextFish = DateTime.UtcNow;
                room.NextFormation = DateTime.UtcNow.AddSeconds(server.State.FormationEverySeconds);
            }
            session.Seat = Array.IndexOf(room.Seats, null);
            room.Seats[session.Seat] = session;
            session.Room = room;
            session.Send("IntoShip", 0, new
            {
                seat = session.Seat,
                users = room.Players.Select(s => new { seat = s.Seat, user = s.Account.ToUserHash() }).ToArray(),
                formation = room.FormationId != null,
                formationSeconds = Math.Max(0, (room.FormationEnds - DateTime.UtcNow).TotalSeconds),
                maxLevel = new { maxLevel = MaxLevel(), isOpenBones = true, bounsMaxExp = (long)GameData.Number(Level(MaxLevel())?["exp"]) },
            });
            server.RoomEntered?.Invoke(session);
            room.Send("ShipUserJoin", new { seat = session.Seat, user = account.ToUserHash() }, session);
            if (timer == null)
            {
                timer = new Timer(Tick, null, 200, 200);
            }
        }

        /// <summary>LeftShip, or the connection ended: the seat is freed and the room told.</summary>
        void Leave(Session session)
        {
            Room room = session.Room;
            if (room == null)
            {
                return;
            }
            room.Seats[session.Seat] = null;
            session.Room = null;
            session.Bullets.Clear();
            session.Torpedoes.Clear();
            session.RageEnds = DateTime.MinValue;
            room.Send("ShipUserLeft", new { userId = session.Account.UserId });
        }

        void Tick(object state)
        {
            lock (server.Sync)
            {
                Room[] busy = server.State.Rooms.Where(r => r.Players.Any()).ToArray();
                if (busy.Length == 0)
                {
                    // Nobody seated anywhere: the timer ends until the next IntoShip.
                    timer?.Dispose();
                    timer = null;
                    return;
                }
                foreach (Room room in busy)
                {
                    room.Tick(DateTime.UtcNow);
                }
            }
        }

        void Relay(Session session, string type, object fields)
        {
            if (session.Room != null)
            {
                session.Room.Send(type, fields, session);
            }
        }

        #endregion

        #region Shots and hits

        /// <summary>
        /// Shoot(gunValue, "x,y", bulletId): within the room's gun limits and paid with gun value x
        /// room ratio x battery ratio (x2 in rage); the triple battery's side bullets share the payment.
        /// Each shot gives the gun value as experience.
        /// </summary>
        void Shoot(Session session, Message message)
        {
            Room room = session.Room;
            Account account = session.Account;
            int gun = message.Int(0);
            if (room == null || gun < (int)GameData.Number(room.Scene["minGunValue"]) || gun > (int)GameData.Number(room.Scene["maxGunValue"]))
            {
                return;
            }
            int rage = session.RageEnds > DateTime.UtcNow ? 2 : 1;
            JsonNode battery = server.Data.Row("batteryInfoes", "index", account.BatteryIndex);
            int cost = gun * room.GunRatio * Math.Max(1, (int)GameData.Number(battery?["gunRatio"])) * rage;
            if (account.Coin < cost)
            {
                return;
            }
            account.Coin -= cost;
            string bulletId = message.Str(2) ?? string.Empty;
            session.Bullets[bulletId] = (gun, rage);
            if (account.BatteryIndex == 1)
            {
                foreach (JsonNode suffix in server.Data.List(server.Data.Setting, "TripleBulletIdSuffix"))
                {
                    session.Bullets[bulletId + (string)suffix] = (gun, rage);
                }
            }
            room.Send("Shoot", new { userId = account.UserId, gunValue = gun, fireTo = message.Str(1), bulletId }, session);
            session.SendCoin();
            server.ShotFired?.Invoke(session);
            AddExp(session, gun);
        }

        /// <summary>BulletHit(fishId, bulletId): a paid bullet on a live fish; the fish dies when the draw falls under its death rate.</summary>
        void BulletHit(Session session, Message message)
        {
            Room room = session.Room;
            string bulletId = message.Str(1) ?? string.Empty;
            (int Gun, int Rage) bullet;
            if (room == null || !session.Bullets.Remove(bulletId, out bullet))
            {
                return;
            }
            Fish fish;
            if (!room.Fishes.TryGetValue(message.Str(0) ?? string.Empty, out fish) || fish.Sign >= 5)
            {
                return;
            }
            JsonNode dead = server.Data.Row("fishDeadInfoes", "fishId", fish.Type);
            if (dead == null || server.State.Draw() >= GameData.Number(dead["deadRate"]))
            {
                return;
            }
            Account account = session.Account;
            room.Fishes.Remove(fish.Id);
            int ratio = Random.Shared.Next((int)GameData.Number(dead["minCoinRatio"]), (int)GameData.Number(dead["maxCoinRatio"]) + 1);
            int coin = bullet.Gun * room.GunRatio * bullet.Rage * ratio;
            int diamond = fish.Sign == 1 ? (int)GameData.Number(dead["diamondCount"]) : 0;
            string item = fish.Sign >= 2 && fish.Sign <= 4 ? skillItems[fish.Sign - 1] : null;
            if (item != null)
            {
                account.Items[item] = account.Items.GetValueOrDefault(item) + 1;
            }
            room.Send("FishDead", new { userId = account.UserId, fishId = fish.Id, coin, diamond, items = item == null ? new object[0] : new object[] { new { id = item, count = 1 } } });
            session.Give("COIN", coin);
            server.ScorePvpKill(session, coin);
            if (diamond > 0)
            {
                session.Give("DIAMOND", diamond);
            }
            JsonNode info = server.Data.Row("fishInfoes", "id", fish.Type);
            if (info != null && (string)info["size"] == "Large")
            {
                // A large fish is a bonus fish: it counts toward the fish lottery, and its coins fill the prize pool.
                account.CoinFishHit++;
                account.CoinFishPrize += coin;
                SendLottery(session);
            }
        }

        #endregion

        #region Skills and torpedoes

        /// <summary>SkillUse(1 lock | 2 auto | 3 rage): paid with the skill's item, else with its diamond cost.</summary>
        void SkillUse(Session session, Message message)
        {
            Account account = session.Account;
            int skill = message.Int(0);
            if (session.Room == null || skill < 1 || skill > 3)
            {
                return;
            }
            JsonNode setting = server.Data.List(server.Data.Setting, "SkillSettings").LastOrDefault(s => (string)s["id"] == skillItems[skill]);
            int cost = (int)GameData.Number(setting?["cost"]);
            if (account.Items.GetValueOrDefault(skillItems[skill]) > 0)
            {
                account.Items[skillItems[skill]]--;
            }
            else if (!session.Pay("DIAMOND", cost))
            {
                session.Send("SkillUse", SKILL_USE_LESS_DIAMOND);
                return;
            }
            if (skill == 3)
            {
                session.RageEnds = DateTime.UtcNow.AddSeconds(GameData.Number(setting?["duration"]));
            }
            session.Room.Send("SkillUse", new { userId = account.UserId, skill, on = true });
        }

        /// <summary>ShootTorpedo(sign, TorpedoType, "x,y"): takes one torpedo item (Level0 = TORPEDO_1 ..).</summary>
        void ShootTorpedo(Session session, Message message)
        {
            Account account = session.Account;
            string item = "TORPEDO_" + (message.Int(1) + 1);
            if (session.Room == null || account.Items.GetValueOrDefault(item) < 1)
            {
                session.Send("ShootTorpedo", LESS_ITEM);
                return;
            }
            account.Items[item]--;
            session.Torpedoes[message.Str(0) ?? string.Empty] = item;
            Relay(session, "ShootTorpedo", new { userId = account.UserId, torpedoType = message.Int(1), fireTo = message.Str(2) });
            session.SendItemList();
        }

        /// <summary>TorpedoHit(sign, "id,id,..."): every listed fish still alive dies; the torpedo pays out its worth (the item's sale value).</summary>
        void TorpedoHit(Session session, Message message)
        {
            Room room = session.Room;
            string item;
            if (room == null || !session.Torpedoes.Remove(message.Str(0) ?? string.Empty, out item))
            {
                return;
            }
            string[] killed = (message.Str(1) ?? string.Empty).Split(',').Where(id => room.Fishes.Remove(id)).ToArray();
            int coin = (int)GameData.Number(server.Data.Item(item)?["saleValue"]);
            room.Send("TorpedoHit", new { userId = session.Account.UserId, fishIds = killed, coin });
            session.Give("COIN", coin);
            server.ScorePvpKill(session, coin);
        }

        #endregion

        #region Chat, lottery, levels

        void Chat(Session session, Message message)
        {
            if (session.Room != null)
            {
                session.Room.Send("Chat", new { userId = session.Account.UserId, content = message.Str(0) ?? string.Empty });
            }
        }

        /// <summary>Lottery(tier index): needs the bonus-fish count and the tier's pool; one prize of the tier at random, then both start again.</summary>
        void Lottery(Session session, Message message)
        {
            Account account = session.Account;
            JsonNode tier = server.Data.Row("lotteryInfoes", "index", message.Int(0));
            JsonArray prizes = tier?["prizeList"] as JsonArray;
            if (prizes == null || prizes.Count == 0 || account.CoinFishHit < account.CoinFishHitLimit || account.CoinFishPrize < GameData.Number(tier["poolSize"]))
            {
                session.Send("Lottery", WRONG_PARAM);
                return;
            }
            JsonNode prize = prizes[Random.Shared.Next(prizes.Count)];
            string id = (string)prize["id"];
            int count = (int)GameData.Number(prize["count"]);
            session.Give(id, count);
            account.CoinFishHit = 0;
            account.CoinFishPrize = 0;
            session.Send("Lottery", 0, new { coin = id == "COIN" ? count : 0, diamond = id == "DIAMOND" ? count : 0, item = id == "COIN" || id == "DIAMOND" ? "NULL" : id });
            SendLottery(session);
        }

        void SendLottery(Session session)
        {
            session.Send("LotteryProgress", 0, new { hit = session.Account.CoinFishHit, prize = session.Account.CoinFishPrize, limit = session.Account.CoinFishHitLimit });
        }

        JsonNode Level(int index)
        {
            return server.Data.Row("levelUpgradeInfoes", "index", index);
        }

        /// <summary>The highest level of levelUpgradeInfoes; its exp is the bonus bar that fills there (no level above it).</summary>
        int MaxLevel()
        {
            return server.Data.List(server.Data.Database, "levelUpgradeInfoes").Select(l => (int)GameData.Number(l["index"])).DefaultIfEmpty(0).Max();
        }

        /// <summary>Experience toward the next level (levelUpgradeInfoes[index = level].exp); a level-up pays the new level's prize.</summary>
        void AddExp(Session session, int exp)
        {
            Account account = session.Account;
            account.Exp += exp;
            JsonNode now = Level(account.Level);
            if (now == null || account.Level >= MaxLevel() || account.Exp < GameData.Number(now["exp"]))
            {
                if (now != null && account.Level >= MaxLevel())
                {
                    account.Exp = Math.Min(account.Exp, (long)GameData.Number(now["exp"]));
                }
                session.Room.Send("LevelProgress", new { userId = account.UserId, exp });
                return;
            }
            account.Exp -= (long)GameData.Number(now["exp"]);
            account.Level++;
            JsonArray prize = Level(account.Level)?["prize"] as JsonArray ?? new JsonArray();
            session.Room.Send("LevelUp", new { userId = account.UserId, level = account.Level, exp = account.Exp, prize = prize.DeepClone() });
            foreach (JsonNode item in prize)
            {
                session.Give((string)item["id"], (int)GameData.Number(item["count"]));
            }
        }

        #endregion
    }
}
