// Stand-in for the game server's bank: coins kept apart from the wallet, withdrawn with the second password.
namespace GameServer
{
    public partial class Account
    {
        /// <summary>The coins in the bank.</summary>
        public int BankCoin;
        /// <summary>The second (bank) password; null while none is set, which the bank treats as equal to the login password.</summary>
        public string SecondPassword;
    }

    public class BankArea : Area
    {
        const int PAY_MONEY_LESS_COIN = 164;

        public override void Register()
        {
            server.Socket.On("BankJoin", (session, message) => { });
            server.Socket.On("BankCheckPassStatus", BankCheckPassStatus);
            server.Socket.On("BankQuickModifyPass", BankQuickModifyPass);
            server.Socket.On("BankQuery", BankQuery);
            server.Socket.On("BankDeposit", (session, message) => Move(session, "BankDeposit", message.Int(0), null));
            server.Socket.On("BankDraw", (session, message) => Move(session, "BankDraw", -message.Int(0), message.Str(1)));
            server.Socket.On("BankLeave", BankLeave);
        }

        static bool SameAsLogin(Account account)
        {
            return account.SecondPassword == null || account.SecondPassword == account.Password;
        }

        /// <summary>BankCheckPassStatus: {msg, data}: data 1 when the second password must be changed first (ServerBankPassStatus).</summary>
        void BankCheckPassStatus(Session session, Message message)
        {
            session.Send("BankCheckPassStatus", 0, new { msg = string.Empty, data = SameAsLogin(session.Account) ? 1 : 0 });
        }

        /// <summary>BankQuickModifyPass(password): sets the second password; it must be 6 characters or more and differ from the login password.</summary>
        void BankQuickModifyPass(Session session, Message message)
        {
            Account account = session.Account;
            string password = message.Str(0) ?? string.Empty;
            if (password.Length < 6 || password == account.Password)
            {
                session.Send("BankQuickModifyPass", WRONG_PARAM, new { msg = "The bank password must have 6 characters or more and differ from the login password." });
                return;
            }
            account.SecondPassword = password;
            session.Send("BankQuickModifyPass", 0, new { msg = string.Empty });
        }

        /// <summary>BankQuery: {msg, data: {score, insurescore, gamescore}}: the wallet and the bank (ServerBankQueryInfo).</summary>
        void BankQuery(Session session, Message message)
        {
            Account account = session.Account;
            session.Send("BankQuery", 0, new { msg = string.Empty, data = new { score = account.Coin, insurescore = account.BankCoin, gamescore = account.Coin } });
        }

        /// <summary>
        /// BankDeposit(coin) moves coins from the wallet into the bank, BankDraw(coin, password) back out:
        /// {msg, data: {userid, score, insurescore, errordescribe}} (ServerBankOperationResult).
        /// </summary>
        void Move(Session session, string type, int toBank, string password)
        {
            Account account = session.Account;
            if (toBank == 0)
            {
                session.Send(type, WRONG_PARAM, new { msg = "Enter an amount." });
                return;
            }
            if (toBank < 0 && (SameAsLogin(account) || password != account.SecondPassword))
            {
                session.Send(type, WRONG_PARAM, new { msg = "Wrong bank password." });
                return;
            }
            if (toBank > account.Coin)
            {
                session.Send(type, LESS_COIN, new { msg = "Not enough coins." });
                return;
            }
            if (-toBank > account.BankCoin)
            {
                session.Send(type, PAY_MONEY_LESS_COIN, new { msg = "Not enough coins in the bank." });
                return;
            }
            account.Coin -= toBank;
            account.BankCoin += toBank;
            session.Send(type, 0, new { msg = string.Empty, data = new { userid = account.UserId, score = account.Coin, insurescore = account.BankCoin, errordescribe = string.Empty } });
        }

        /// <summary>BankLeave: {coin}, the wallet as it is now.</summary>
        void BankLeave(Session session, Message message)
        {
            session.Send("BankLeave", 0, new { coin = session.Account.Coin });
        }
    }
}
