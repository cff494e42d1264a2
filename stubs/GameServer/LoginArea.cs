// Stand-in for the version/settings files, the login server and the game server's login messages.
using System.Text.Json.Nodes;
using System.Xml.Linq;

namespace GameServer
{
    public partial class State
    {
        /// <summary>
        /// The version file's values, by their path under &lt;update&gt; (GameCenter.GetXmlDocKey). Only the
        /// text "true" counts as true on the client. "fork/*/" keys are written for every fork folder.
        /// </summary>
        public Dictionary<string, string> VersionValues = new Dictionary<string, string>
        {
            { "version", "1" },
            { "sdkversion", "1" },
            { "openmasteri", "true" },
            { "openmasterii", "true" },
            { "pvetriplebattery", "true" },
            { "pvptriplebattery", "false" },
            { "pvpgrandtriplebattery", "false" },
            { "bank", "true" },
            { "androidmarketexchange", "true" },
            { "weixinlogin", "true" },
            { "qqlogin", "true" },
            { "fastregister", "true" },
            { "normalregister", "true" },
            { "fork/*/dailydialA", "true" },
            { "fork/*/scancode", "true" },
            { "fork/*/promoevents", "true" },
        };

        /// <summary>settings/prediamondcostcoin: coins per diamond.</summary>
        public int PreDiamondCostCoin = 1600;

        /// <summary>PC client id -> the account a phone confirmed it for by scanning its code (scan_direct).</summary>
        public Dictionary<string, Account> ScanLogins = new Dictionary<string, Account>();
    }

    public class LoginArea : Area
    {
        const int TOKEN_TIME_OUT = 57;          // ErrorDefine.TOKEN_TIME_OUT
        const int LOGIN_NAME_PASS_MISSMATCH = -3; // login status the client maps to ErrorDefine.LOGIN_NAME_PASS_MISSMATCH
        const int LOGIN_NEED_SMS = -30;           // login status: confirm with a phone code (SMS login)
        const string PLAT_APP_SCAN = "200";

        static readonly string[] forkFolders = { "ori", "baidu", "qq", "huawei", "lenovo", "oppo", "qihoo", "vivo", "xiaomi" };

        public override void Register()
        {
            server.Http.On("/version.xml", VersionXml);
            server.Http.On("/settings.xml", SettingsXml);
            server.Http.On("/login", Login);
            server.Http.On("/login_pc", LoginPC);
            server.Http.On("/scan_direct", ScanDirect);
            server.Socket.On("TokenLogin", TokenLogin);
            server.Socket.On("ItemList", (session, message) => session.SendItemList());
        }

        #region HTTP

        string VersionXml(HttpRequest request)
        {
            XElement root = new XElement("update");
            foreach (KeyValuePair<string, string> pair in server.State.VersionValues)
            {
                if (pair.Key.StartsWith("fork/*/", StringComparison.Ordinal))
                {
                    foreach (string fork in forkFolders)
                    {
                        element(root, "fork/" + fork + pair.Key.Substring(6)).Value = pair.Value;
                    }
                }
                else
                {
                    element(root, pair.Key).Value = pair.Value;
                }
            }
            string loginServer = "http://127.0.0.1:" + server.HttpPort + "/";
            root.Add(new XElement("publicloginserver", loginServer));
            // Two backups: the client reads backup [0] and [1] on its 2nd and 3rd try.
            root.Add(new XElement("publicloginserverbackup", new XElement("loginserver", loginServer), new XElement("loginserver", loginServer)));
            // Hosts only: the port stays the one the login answer gave.
            root.Add(new XElement("publicgameserver", new XElement("gameserver", "127.0.0.1")));
            return root.ToString();
        }

        static XElement element(XElement root, string path)
        {
            XElement node = root;
            foreach (string name in path.Split('/'))
            {
                XElement child = node.Element(name);
                if (child == null)
                {
                    child = new XElement(name);
                    node.Add(child);
                }
                node = child;
            }
            return node;
        }

        string SettingsXml(HttpRequest request)
        {
            JsonObject database = server.Data.Database;
            JsonObject pvp = new JsonObject
            {
                ["signUpInfoes"] = server.Data.List(database, "pvpSignUpInfoes").DeepClone(),
                ["gameInfoes"] = server.Data.List(database, "pvpGameInfoes").DeepClone(),
            };
            JsonObject lottery = new JsonObject { ["lotteryInfoes"] = server.Data.List(database, "lotteryInfoes").DeepClone() };
            JsonObject batteryUpgrade = new JsonObject { ["weaponUpgradeInfoList"] = server.Data.List(database, "weaponUpgradeInfoes").DeepClone() };
            // GameDatabase.SetUserLevelInfo reads [{index, exp, prize:"id|count,id|count"}].
            JsonArray levels = new JsonArray();
            foreach (JsonNode level in server.Data.List(database, "levelUpgradeInfoes"))
            {
                JsonArray prizes = level["prize"] as JsonArray ?? new JsonArray();
                levels.Add(new JsonObject
                {
                    ["index"] = level["index"]?.DeepClone(),
                    ["exp"] = level["exp"]?.DeepClone(),
                    ["prize"] = string.Join(",", prizes.Select(p => p["id"] + "|" + p["count"])),
                });
            }
            return new XElement("settings",
                new XElement("pvpinfoes", Session.Json(pvp)),
                new XElement("lotteryinfoes", Session.Json(lottery)),
                new XElement("batteryupgradeinfo", Session.Json(batteryUpgrade)),
                new XElement("userlevelinfo", Session.Json(levels)),
                new XElement("prediamondcostcoin", server.State.PreDiamondCostCoin)).ToString();
        }

        /// <summary>GET login?user_name=&amp;password=&amp;mac=&amp;plat_type=&amp;nickname=&amp;mid=&amp;sid=&amp;deviceType=&amp;version=</summary>
        string Login(HttpRequest request)
        {
            Account account;
            string refusal = loginAccount(request, out account);
            return refusal ?? server.LoginAnswer(account);
        }

        /// <summary>
        /// GET login_pc?... (the same fields, from the PC's command line). Plat 200 (a scan from the
        /// phone app): user_name is the PC's client id, which a phone logged in on that account has
        /// confirmed through scan_direct; the confirmation is used up. Other plat types as login.
        /// </summary>
        string LoginPC(HttpRequest request)
        {
            Account account;
            if (request["plat_type"] == PLAT_APP_SCAN)
            {
                if (!server.State.ScanLogins.TryGetValue(request["user_name"], out account))
                {
                    return refuse(LOGIN_NAME_PASS_MISSMATCH, "this PC was not confirmed by a scan");
                }
                server.State.ScanLogins.Remove(request["user_name"]);
                return server.LoginAnswer(account);
            }
            return Login(request);
        }

        /// <summary>
        /// The account a login names, or the refusal (a LoginServerStatus JSON). Plat 1: an
        /// account and its password; an account with a phone, logging in from a device other than
        /// the one it last logged in from, is refused with -30.
        /// Plat 2 (SMS): user_name is that account, nickname its phone, password the code last
        /// sent to that phone. SollaRen QQ/Weibo: the open id and the access token while_openId
        /// gave. Every other plat type logs in by its id (device id, open id), made on first use.
        /// </summary>
        string loginAccount(HttpRequest request, out Account account)
        {
            int platType;
            int.TryParse(request["plat_type"], out platType);
            string userName = request["user_name"];
            string password = request["password"];
            account = null;
            if (platType == 1 || platType == 2)
            {
                account = server.State.FindAccount(1, userName);
                if (account == null)
                {
                    return refuse(LOGIN_NAME_PASS_MISSMATCH, "wrong account or password");
                }
                if (platType == 2)
                {
                    string phone = request["nickname"];
                    if (account.Phone != phone || !server.State.TakePhoneCode(phone, password))
                    {
                        return refuse(LOGIN_NAME_PASS_MISSMATCH, "wrong phone or code");
                    }
                }
                else if (account.Password != password)
                {
                    return refuse(LOGIN_NAME_PASS_MISSMATCH, "wrong account or password");
                }
                else if (account.Phone != null && account.Mac != null && account.Mac != request["mac"])
                {
                    return refuse(LOGIN_NEED_SMS, "confirm this login from a new device with a code sent to your phone");
                }
                account.Mac = request["mac"];
                return null;
            }
            if (userName.Length == 0)
            {
                return refuse(LOGIN_NAME_PASS_MISSMATCH, "no user id");
            }
            string accessToken;
            if ((platType == SollaRenArea.PLAT_QQ || platType == SollaRenArea.PLAT_WEIBO)
                && (!server.State.YhAccessTokens.TryGetValue(userName, out accessToken) || accessToken != password))
            {
                return refuse(LOGIN_NAME_PASS_MISSMATCH, "sign-in expired");
            }
            account = server.State.FindAccount(platType, userName) ?? server.State.AddAccount(platType, userName, null, request["nickname"]);
            return null;
        }

        static string refuse(int status, string desc)
        {
            return Session.Json(new { status, desc });
        }

        /// <summary>
        /// POST scan_direct key=DES3("&lt;PC client id&gt;|&lt;gameid&gt;|&lt;seconds&gt;", ScanDirectKey): a phone
        /// logged in on that game id confirms the PC's login (login_pc with plat 200). Answers "code|text".
        /// </summary>
        string ScanDirect(HttpRequest request)
        {
            string[] parts;
            try
            {
                parts = Crypto.Des3Decrypt(request["key"], server.ServerSetting("ScanDirectKey")).Split('|');
            }
            catch (Exception)
            {
                return "1|Unreadable code";
            }
            Account account = parts.Length == 3 ? server.State.Accounts.Values.FirstOrDefault(a => a.GameId == parts[1]) : null;
            if (account == null)
            {
                return "1|Unknown user";
            }
            server.State.ScanLogins[parts[0]] = account;
            return "0|PC login confirmed";
        }

        #endregion

        #region Socket

        /// <summary>TokenLogin(token, deviceType): the user, then the skill settings, then the items.</summary>
        void TokenLogin(Session session, Message message)
        {
            Account account;
            if (!server.State.Tokens.TryGetValue(message.Str(0) ?? string.Empty, out account))
            {
                session.Send("TokenLogin", TOKEN_TIME_OUT, new { desc = "token unknown" });
                return;
            }
            session.Account = account;
            session.Send("TokenLogin", 0, new { user = account.ToUserHash() });
            SendSkillInfo(session);
            session.SendItemList();
            server.LoggedIn?.Invoke(session);
        }

        /// <summary>SkillInfo: {infos:[{ts, diamond, itemId, desc}]} (ServerSkillInfoList) from GameSetting.SkillSettings.</summary>
        void SendSkillInfo(Session session)
        {
            JsonArray infos = new JsonArray();
            foreach (JsonNode skill in server.Data.List(server.Data.Setting, "SkillSettings"))
            {
                string itemId = (string)skill["id"];
                infos.Add(new JsonObject
                {
                    ["ts"] = (int)GameData.Number(skill["duration"]),
                    ["diamond"] = (int)GameData.Number(skill["cost"]),
                    ["itemId"] = itemId,
                    ["desc"] = server.Data.ItemText(itemId, "desc"),
                });
            }
            session.Send("SkillInfo", 0, new { infos });
        }

        #endregion
    }

    public partial class Server
    {
        /// <summary>The LoginServerStatus JSON of a successful login (also for login_pc and the like).</summary>
        public string LoginAnswer(Account account)
        {
            return Session.Json(new
            {
                status = 0,
                desc = string.Empty,
                token = State.NewToken(account),
                loginname = account.LoginName,
                loginip = "127.0.0.1",
                ipcheck = "0",
                puid = account.Puid,
                info = new
                {
                    socketIp = "127.0.0.1",
                    socketPort = SocketPort.ToString(),
                    webSocketPort = "0",
                    jettyPort = "0",
                    serverName = "local",
                },
            });
        }
    }

    public partial class Session
    {
        /// <summary>ItemList: {item_user:[{propId, propName, count}]} (ServerUserItemList).</summary>
        public void SendItemList()
        {
            if (Account == null)
            {
                Send("ItemList", 1);
                return;
            }
            Send("ItemList", 0, new
            {
                item_user = Account.Items.Where(i => i.Value > 0).Select(i => new { propId = i.Key, propName = Server.Data.ItemText(i.Key, "name"), count = i.Value }).ToArray(),
            });
        }
    }
}
