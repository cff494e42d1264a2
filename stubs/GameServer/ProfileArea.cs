// Stand-in for the game server's profile side (balance pushes, credits and charges, nickname and avatar, task signs, gift codes)
// and the login server's account pages (login and second password, phone binding).

namespace GameServer
{
    /// <summary>A gift code's batch: what it gives; an account opens one code of a batch at most.</summary>
    public class PackageBatch
    {
        public string Name;
        /// <summary>Item id ("COIN", "DIAMOND" or a bag item) -> count.</summary>
        public Dictionary<string, int> Items = new Dictionary<string, int>();
    }

    public partial class Account
    {
        /// <summary>MD5 of the second (bank) password set on the account page; null while SecondPassword (or the login password) holds.</summary>
        public string SecondPasswordMd5;
        /// <summary>MD5 of the login password the account page accepted, until the game confirms it in plain text.</summary>
        public string NewPasswordMd5;
        public List<string> OpenedBatches = new List<string>();
    }

    public partial class State
    {
        /// <summary>Gift code -> its batch.</summary>
        public Dictionary<string, PackageBatch> PackageCodes = new Dictionary<string, PackageBatch>
        {
            { "WELCOME2U", new PackageBatch { Name = "welcome", Items = { { "COIN", 5000 }, { "TORPEDO_1", 1 } } } },
        };
    }

    public partial class Server
    {
        /// <summary>The open session the account is logged in on, or null when it is offline.</summary>
        public Session SessionOf(Account account)
        {
            return Socket.Sessions().LastOrDefault(s => s.Account == account && !s.Closed);
        }
    }

    public partial class Session
    {
        /// <summary>CoinChange: {userId, coin}, the account's coin total, to the player (to its whole room when seated).</summary>
        public void SendCoin()
        {
            tell("CoinChange", new { userId = Account.UserId, coin = Account.Coin });
        }

        /// <summary>DiamondChange: {userId, diamond}, the account's diamond total, to the player (to its whole room when seated).</summary>
        public void SendDiamond()
        {
            tell("DiamondChange", new { userId = Account.UserId, diamond = Account.Diamond });
        }

        void tell(string type, object fields)
        {
            if (Room != null)
            {
                Room.Send(type, fields);
            }
            else
            {
                Send(type, 0, fields);
            }
        }

        /// <summary>Credits a prize (COIN and DIAMOND to the totals, any other id to the items) and pushes what it changed.</summary>
        public void Give(string itemId, int count)
        {
            if (itemId == "COIN")
            {
                Account.Coin += count;
                SendCoin();
            }
            else if (itemId == "DIAMOND")
            {
                Account.Diamond += count;
                SendDiamond();
            }
            else
            {
                Account.Items[itemId] = Account.Items.GetValueOrDefault(itemId) + count;
                SendItemList();
            }
        }

        /// <summary>Takes cost coins ("COIN") or diamonds ("DIAMOND") and pushes the total; false, taking nothing, when they are short.</summary>
        public bool Pay(string itemId, int cost)
        {
            if ((itemId == "COIN" ? Account.Coin : Account.Diamond) < cost)
            {
                return false;
            }
            Give(itemId, -cost);
            return true;
        }

        /// <summary>VipChange: {charge, vip}, the total charged and the VIP level.</summary>
        public void SendVip()
        {
            Send("VipChange", 0, new { charge = Account.SumRecharge, vip = Account.Vip });
        }
    }

    public class ProfileArea : Area
    {
        const int OPEN_PACKAGE_WRONG_CODE = 271; // ErrorDefine.OPEN_PACKAGE_WRONG_CODE
        const int OPEN_PACKAGE_SAME_BATCH = 275; // ErrorDefine.OPEN_PACKAGE_SAME_BATCH

        public override void Register()
        {
            server.Socket.On("UserInfoUpdate", UserInfoUpdate);
            server.Socket.On("TaskSign", TaskSign);
            server.Socket.On("OpenPackage", OpenPackage);
            server.Socket.On("EvroTixUpdatePassword", EvroTixUpdatePassword);
            server.Http.On("/modify_user_info", ModifyUserInfo);
            server.Http.On("/phone_number", PhoneNumber);
            server.Http.On("/bind_phone", BindPhone);
        }

        #region Socket

        /// <summary>UserInfoUpdate(nickname, avatar index): {name, avatar}.</summary>
        void UserInfoUpdate(Session session, Message message)
        {
            string name = message.Str(0);
            if (string.IsNullOrEmpty(name))
            {
                session.Send("UserInfoUpdate", WRONG_PARAM);
                return;
            }
            session.Account.Nickname = name;
            session.Account.AvatarIndex = message.Int(1);
            session.Send("UserInfoUpdate", 0, new { name, avatar = session.Account.AvatarIndex });
        }

        /// <summary>TaskSign(n): task n (from 1) is done; no answer.</summary>
        void TaskSign(Session session, Message message)
        {
            char[] signs = session.Account.NewTask.ToCharArray();
            int index = message.Int(0) - 1;
            if (index >= 0 && index < signs.Length)
            {
                signs[index] = '1';
                session.Account.NewTask = new string(signs);
            }
        }

        /// <summary>OpenPackage(code): the batch's coins, diamonds and items (pushed), then an empty answer.</summary>
        void OpenPackage(Session session, Message message)
        {
            Account account = session.Account;
            PackageBatch batch;
            if (!server.State.PackageCodes.TryGetValue(message.Str(0) ?? string.Empty, out batch))
            {
                session.Send("OpenPackage", OPEN_PACKAGE_WRONG_CODE);
                return;
            }
            if (account.OpenedBatches.Contains(batch.Name))
            {
                session.Send("OpenPackage", OPEN_PACKAGE_SAME_BATCH);
                return;
            }
            account.OpenedBatches.Add(batch.Name);
            foreach (KeyValuePair<string, int> item in batch.Items)
            {
                session.Give(item.Key, item.Value);
            }
            session.Send("OpenPackage");
        }

        /// <summary>EvroTixUpdatePassword(new password): the game confirms the password the account page changed.</summary>
        void EvroTixUpdatePassword(Session session, Message message)
        {
            string password = message.Str(0) ?? string.Empty;
            if (session.Account.NewPasswordMd5 == Crypto.Md5(password))
            {
                session.Account.Password = password;
                session.Account.NewPasswordMd5 = null;
            }
        }

        #endregion

        #region HTTP

        /// <summary>
        /// POST modify_user_info type=3 (login password) or 2 (second password), account, param =
        /// MD5(new), pwd = MD5(old), m = MD5(type, account, param, MobileLoginKey). Answers "code|text".
        /// </summary>
        string ModifyUserInfo(HttpRequest request)
        {
            string type = request["type"], param = request["param"];
            Account account = server.State.FindAccount(1, request["account"]);
            if (Crypto.Md5(type, request["account"], param, server.ServerSetting("MobileLoginKey")) != request["m"] || account == null)
            {
                return "1|Unknown account";
            }
            string oldMd5 = type != "2" ? Crypto.Md5(account.Password) : account.SecondPasswordMd5 ?? Crypto.Md5(account.SecondPassword ?? account.Password);
            if (oldMd5 != request["pwd"])
            {
                return "1|The old password is wrong";
            }
            if (type == "2")
            {
                account.SecondPasswordMd5 = param;
                return "0|The second password is changed";
            }
            account.NewPasswordMd5 = param;
            return "0|The password is changed";
        }

        /// <summary>POST phone_number userid (puid), m = MD5(puid, MobileLoginKey): {bind, phonenum}.</summary>
        string PhoneNumber(HttpRequest request)
        {
            Account account = server.State.FindByPuid(request["userid"]);
            if (account == null || Crypto.Md5(request["userid"], server.ServerSetting("MobileLoginKey")) != request["m"])
            {
                return Session.Json(new { bind = 0, phonenum = string.Empty });
            }
            return Session.Json(new { bind = account.Phone == null ? 0 : 1, phonenum = account.Phone ?? string.Empty });
        }

        /// <summary>
        /// POST bind_phone account, userID (puid), pwd, phonenum, code (sent through mobile_login
        /// type 3), m = MD5(puid, pwd, MobileLoginKey): {result, content}.
        /// </summary>
        string BindPhone(HttpRequest request)
        {
            Account account = server.State.FindByPuid(request["userID"]);
            string phone = request["phonenum"];
            if (account == null || Crypto.Md5(request["userID"], request["pwd"], server.ServerSetting("MobileLoginKey")) != request["m"])
            {
                return Session.Json(new { result = false, content = "Unknown account" });
            }
            if (!server.State.TakePhoneCode(phone, request["code"]))
            {
                return Session.Json(new { result = false, content = "Wrong phone code" });
            }
            account.Phone = phone;
            return Session.Json(new { result = true, content = "The phone is bound" });
        }

        #endregion
    }
}
