// Stand-in for the game server's database: the accounts, their coins, diamonds and items, kept in memory.
namespace GameServer
{
    /// <summary>One player account. Areas add their own fields in their own files (partial).</summary>
    public partial class Account
    {
        /// <summary>The login id: the account name, or the device/open id for visitor and third-party logins.</summary>
        public string LoginName;
        public string Password;

        public string UserId;
        public string Puid;
        public string GameId;
        public string Nickname;

        public int Coin;
        public int Diamond;
        public int MaxGunValue = 1;
        public int Vip;
        public int SumRecharge;
        public int AvatarIndex;
        public string AvatarAddress = string.Empty;
        public int BatteryIndex;
        public string Armory = "0";
        public int Level = 1;
        public long Exp;
        public string NewTask = "000000000000000000000000000000";
        public int CoinFishHit;
        public int CoinFishHitLimit = 5;
        public int CoinFishPrize;

        /// <summary>Item id -> count.</summary>
        public Dictionary<string, int> Items = new Dictionary<string, int>();

        /// <summary>The user hash the client reads with new UserData(hash) (keys as UserData.cs reads them).</summary>
        public Dictionary<string, object> ToUserHash()
        {
            return new Dictionary<string, object>
            {
                { "user_id", UserId },
                { "puid", Puid },
                { "gameid", GameId },
                { "name", Nickname },
                { "bullet", Coin },
                { "diamond", Diamond },
                { "maxGunValue", MaxGunValue },
                { "coin_fish_hit", CoinFishHit },
                { "coin_fish_hit_limit", CoinFishHitLimit },
                { "coin_fish_prize", CoinFishPrize },
                { "vip", Vip },
                { "sum_recharge", SumRecharge },
                { "avatar_index", AvatarIndex },
                { "userAvatorAddress", AvatarAddress },
                { "battery_index", BatteryIndex },
                { "level", Level },
                { "exp", Exp.ToString() },
                { "armory", Armory },
                { "new_task", NewTask },
            };
        }
    }

    public partial class State
    {
        /// <summary>Login key ("&lt;plat_type&gt;/&lt;login name&gt;", accounts with a password under plat 1) -> account.</summary>
        public Dictionary<string, Account> Accounts = new Dictionary<string, Account>();
        /// <summary>Login token -> account.</summary>
        public Dictionary<string, Account> Tokens = new Dictionary<string, Account>();

        // What a new account starts with.
        public int NewAccountCoin = 10000;
        public int NewAccountDiamond = 100;
        public Dictionary<string, int> NewAccountItems = new Dictionary<string, int> { { "TOOLSLOCK", 3 }, { "TOOLSAUTO", 3 }, { "TOOLSRAGE", 3 } };

        private int accountCount;

        public static string Key(int platType, string loginName)
        {
            return platType + "/" + loginName;
        }

        /// <summary>Makes a new account under the login key of platType and loginName.</summary>
        public Account AddAccount(int platType, string loginName, string password, string nickname = null)
        {
            accountCount++;
            Account account = new Account();
            account.LoginName = loginName;
            account.Password = password;
            account.UserId = (100000 + accountCount).ToString();
            account.Puid = (800000 + accountCount).ToString();
            account.GameId = account.UserId;
            account.Nickname = string.IsNullOrEmpty(nickname) ? "Guest" + account.UserId : nickname;
            account.Coin = NewAccountCoin;
            account.Diamond = NewAccountDiamond;
            account.Items = new Dictionary<string, int>(NewAccountItems);
            Accounts[Key(platType, loginName)] = account;
            return account;
        }

        public Account FindAccount(int platType, string loginName)
        {
            Account account;
            return Accounts.TryGetValue(Key(platType, loginName), out account) ? account : null;
        }

        public Account FindByPuid(string puid)
        {
            return Accounts.Values.FirstOrDefault(a => a.Puid == puid);
        }

        public string NewToken(Account account)
        {
            string token = Guid.NewGuid().ToString("N");
            Tokens[token] = account;
            return token;
        }
    }
}
