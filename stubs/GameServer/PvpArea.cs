// Stand-in for the game server's PVP: fast matches that start when a tier's sign-ups are full and end after a
// set time, and the grand prix with its daily standings. Sign-up fees and rules come from pvpSignUpInfoes.
// A match scores the coins each player wins by kills in its room; its results come by mail.
using System.Text.Json.Nodes;

namespace GameServer
{
    /// <summary>A player's grand prix score of one day.</summary>
    public class GrandScore
    {
        public Account Account;
        public DateTime Day;
        public int Score;
    }

    /// <summary>A running match: its sign-up row and the coins each of its players has won by kills in its room.</summary>
    public class PvpMatch
    {
        public JsonNode Info;
        public Dictionary<Account, int> Scores = new Dictionary<Account, int>();
    }

    public partial class State
    {
        /// <summary>Fast PVP tier (sign-up index) -> the players waiting for the match, in sign-up order.</summary>
        public Dictionary<int, List<Account>> PvpWaiting = new Dictionary<int, List<Account>>();
        /// <summary>Seconds from a match's start to its end.</summary>
        public double PvpMatchSeconds = 300;
        /// <summary>Whether the grand prix takes sign-ups now (the stand-in does not keep the schedule).</summary>
        public bool GrandOpen = true;
        public List<GrandScore> GrandScores = new List<GrandScore>();
        public List<PvpMatch> PvpMatches = new List<PvpMatch>();
    }

    public partial class Server
    {
        /// <summary>
        /// Signs a player up for a fast PVP tier (0, or an error code): the fee is charged, every waiting player
        /// hears the count (PvpSignUpCount {count}), and a full tier starts its match (PvpReady).
        /// </summary>
        public int SignUpPvp(Account account, int index)
        {
            const int SIGNUP_PVP_LESS_COIN = 202;
            JsonNode info = Data.Row("pvpSignUpInfoes", "index", index);
            if (info == null || (string)info["type"] == "PVPGrandPrize" || info["isActive"]?.GetValue<bool>() != true
                || account.MaxGunValue < (int)GameData.Number(info["requireGunValue"]) || State.PvpWaiting.Values.Any(w => w.Contains(account)))
            {
                return Area.WRONG_PARAM;
            }
            int fee = (int)GameData.Number(info["signUpFee"]?["count"]);
            if (account.Coin < fee)
            {
                return SIGNUP_PVP_LESS_COIN;
            }
            account.Coin -= fee;
            SessionOf(account)?.SendCoin();
            if (!State.PvpWaiting.TryGetValue(index, out List<Account> waiting))
            {
                waiting = State.PvpWaiting[index] = new List<Account>();
            }
            waiting.Add(account);
            SendPvpCount(waiting);
            if (waiting.Count >= (int)GameData.Number(info["requirePlayer"]))
            {
                StartPvpMatch(info, waiting.ToArray());
                waiting.Clear();
            }
            return 0;
        }

        void SendPvpCount(List<Account> waiting)
        {
            foreach (Account player in waiting)
            {
                SessionOf(player)?.Send("PvpSignUpCount", 0, new { count = waiting.Count });
            }
        }

        /// <summary>PvpReady to every player of the match; after PvpMatchSeconds PvpFinish to each, then the results.</summary>
        public void StartPvpMatch(JsonNode info, Account[] players)
        {
            PvpMatch match = new PvpMatch { Info = info };
            foreach (Account player in players)
            {
                match.Scores[player] = 0;
                SessionOf(player)?.Send("PvpReady", 0);
            }
            State.PvpMatches.Add(match);
            Timer timer = null;
            timer = new Timer(_ =>
            {
                lock (Sync)
                {
                    timer.Dispose();
                    State.PvpMatches.Remove(match);
                    foreach (Account player in players)
                    {
                        SessionOf(player)?.Send("PvpFinish", 0);
                    }
                    SendPvpResults(match);
                }
            }, null, (int)(State.PvpMatchSeconds * 1000), Timeout.Infinite);
        }

        /// <summary>Coins won by a kill count toward the player's running match while it plays in that match's room.</summary>
        public void ScorePvpKill(Session session, int coin)
        {
            PvpMatch match = State.PvpMatches.FirstOrDefault(m => m.Scores.ContainsKey(session.Account));
            if (match != null && session.Room != null && (string)session.Room.Scene["type"] == (string)match.Info["type"])
            {
                match.Scores[session.Account] += coin;
            }
        }

        /// <summary>
        /// Ranks the match's players by score and mails each its score and rank. A fast match's winner gets the
        /// tier's rewardList as the mail's attachment; a grand prix standing keeps the day's best score.
        /// </summary>
        void SendPvpResults(PvpMatch match)
        {
            Account[] ranked = match.Scores.OrderByDescending(s => s.Value).Select(s => s.Key).ToArray();
            for (int i = 0; i < ranked.Length; i++)
            {
                int score = match.Scores[ranked[i]];
                Mail mail = new Mail { Title = "PVP results", Content = "Your score: " + score + ". Your rank: " + (i + 1) + " of " + ranked.Length + "." };
                if ((string)match.Info["type"] == "PVPGrandPrize")
                {
                    GrandScore standing = State.GrandScores.Last(s => s.Account == ranked[i]);
                    standing.Score = Math.Max(standing.Score, score);
                }
                else if (i == 0)
                {
                    foreach (JsonNode reward in match.Info["rewardList"].AsArray())
                    {
                        string id = (string)reward["id"];
                        int count = (int)GameData.Number(reward["count"]);
                        if (id == "COIN")
                        {
                            mail.Coin += count;
                        }
                        else if (id == "DIAMOND")
                        {
                            mail.Diamond += count;
                        }
                        else
                        {
                            mail.Items[id] = mail.Items.GetValueOrDefault(id) + count;
                        }
                    }
                }
                SendMail(ranked[i], mail);
            }
        }

        /// <summary>Takes a waiting player off its tier (the fee paid back); false when it was not waiting.</summary>
        public bool CancelPvp(Account account)
        {
            foreach (KeyValuePair<int, List<Account>> tier in State.PvpWaiting)
            {
                if (tier.Value.Remove(account))
                {
                    account.Coin += (int)GameData.Number(Data.Row("pvpSignUpInfoes", "index", tier.Key)?["signUpFee"]?["count"]);
                    SessionOf(account)?.SendCoin();
                    SendPvpCount(tier.Value);
                    return true;
                }
            }
            return false;
        }
    }

    public class PvpArea : Area
    {
        const int SIGNUP_GRAND_WROND_TIME = 203, SIGNUP_GRAND_LESS_COIN = 204;

        public override void Register()
        {
            server.Socket.On("SignUpPvp", (session, message) => session.Send("SignUpPvp", server.SignUpPvp(session.Account, message.Int(0))));
            server.Socket.On("SignUpCancel", (session, message) => session.Send("SignUpCancel", server.CancelPvp(session.Account) ? 0 : WRONG_PARAM));
            server.Socket.SessionEnded += session =>
            {
                if (session.Account != null && server.SessionOf(session.Account) == null)
                {
                    server.CancelPvp(session.Account);
                }
            };
            server.Socket.On("SignUpGrand", SignUpGrand);
            server.Socket.On("PvpGrandQuery", PvpGrandQuery);
        }

        JsonNode GrandInfo
        {
            get { return server.Data.Row("pvpSignUpInfoes", "type", "PVPGrandPrize"); }
        }

        /// <summary>SignUpGrand: the grand prix fee charged, a score of 0 for today, then straight into the match (PvpReady).</summary>
        void SignUpGrand(Session session, Message message)
        {
            Account account = session.Account;
            JsonNode info = GrandInfo;
            if (info == null || account.MaxGunValue < (int)GameData.Number(info["requireGunValue"]))
            {
                session.Send("SignUpGrand", WRONG_PARAM);
                return;
            }
            if (!server.State.GrandOpen)
            {
                session.Send("SignUpGrand", SIGNUP_GRAND_WROND_TIME);
                return;
            }
            if (!session.Pay("COIN", (int)GameData.Number(info["signUpFee"]?["count"])))
            {
                session.Send("SignUpGrand", SIGNUP_GRAND_LESS_COIN);
                return;
            }
            if (!server.State.GrandScores.Any(s => s.Account == account && s.Day == DateTime.Today))
            {
                server.State.GrandScores.Add(new GrandScore { Account = account, Day = DateTime.Today });
            }
            session.Send("SignUpGrand", 0);
            server.StartPvpMatch(info, new[] { account });
        }

        /// <summary>PvpGrandQuery: PvpGrandQueryInfo: own score and rank today, today's top 3, the week's champion, the fee, open or not.</summary>
        void PvpGrandQuery(Session session, Message message)
        {
            Account account = session.Account;
            GrandScore[] today = server.State.GrandScores.Where(s => s.Day == DateTime.Today).OrderByDescending(s => s.Score).ToArray();
            GrandScore champion = server.State.GrandScores.Where(s => s.Day > DateTime.Today.AddDays(-7)).OrderByDescending(s => s.Score).FirstOrDefault();
            GrandScore own = today.FirstOrDefault(s => s.Account == account);
            session.Send("PvpGrandQuery", 0, new
            {
                selfScore = own?.Score ?? 0,
                selfIndex = own == null ? 0 : Array.IndexOf(today, own) + 1,
                month = DateTime.Today.Month,
                day = DateTime.Today.Day,
                weekChampName = champion?.Account.Nickname,
                weekChampScore = champion?.Score ?? 0,
                signUpFee = (int)GameData.Number(GrandInfo?["signUpFee"]?["count"]),
                // Always three rows, as the standings list shows them ("--" for an empty row).
                dayNameList = Enumerable.Range(0, 3).Select(i => i < today.Length ? today[i].Account.Nickname : "--").ToArray(),
                dayScoreList = Enumerable.Range(0, 3).Select(i => i < today.Length ? today[i].Score : 0).ToArray(),
                isOpen = server.State.GrandOpen,
            });
        }
    }
}
