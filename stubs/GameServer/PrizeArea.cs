// Stand-in for the game server's room prizes: the online-time coin prize and the red packet ("bribery" prize),
// both announced when a player takes a seat in a room.
namespace GameServer
{
    public partial class Account
    {
        /// <summary>The next online prize step (an index into State.OnlinePrizes; past the end: all taken).</summary>
        public int OnlinePrizeStep;
        /// <summary>When the running online prize becomes ready.</summary>
        public DateTime OnlinePrizeReadyAt;
        /// <summary>Shots fired toward today's red packet, and the day the red packet was taken.</summary>
        public int BriberyShots;
        public DateTime BriberyTakenDay = DateTime.MinValue;
    }

    public partial class State
    {
        /// <summary>The online prize steps: seconds seated in rooms, then the coins.</summary>
        public List<(int Seconds, int Coin)> OnlinePrizes = new List<(int, int)> { (60, 100), (300, 500), (900, 1000) };
        /// <summary>The red packet: shots to fire in rooms, and its coins (once a day).</summary>
        public int BriberyTarget = 100;
        public int BriberyCoin = 2000;
    }

    public class PrizeArea : Area
    {
        const int BRIBERY_PRIZE_ALREADY_GOT = 301, BRIBERY_PRIZE_NOT_READY = 302;
        const int Cooldown = 1, Ready = 2, Finish = 3; // OnlinePrizeStatus

        public override void Register()
        {
            server.RoomEntered += session =>
            {
                StartOnlinePrize(session);
                SendBribery(session);
            };
            server.ShotFired += Shot;
            server.Socket.On("GetOnlinePrize", GetOnlinePrize);
            server.Socket.On("GetBriberyPrize", GetBriberyPrize);
        }

        #region Online prize

        /// <summary>OnlinePrizeStart: {status, coin, ms}: the countdown to the next step, or Finish when all are taken; OnlinePrizeReady {prizeId} follows when it runs out.</summary>
        void StartOnlinePrize(Session session)
        {
            Account account = session.Account;
            if (account.OnlinePrizeStep >= server.State.OnlinePrizes.Count)
            {
                session.Send("OnlinePrizeStart", 0, new { status = Finish, coin = 0, ms = 0 });
                return;
            }
            var (seconds, coin) = server.State.OnlinePrizes[account.OnlinePrizeStep];
            account.OnlinePrizeReadyAt = DateTime.UtcNow.AddSeconds(seconds);
            int step = account.OnlinePrizeStep;
            session.Send("OnlinePrizeStart", 0, new { status = Cooldown, coin, ms = seconds * 1000 });
            Timer timer = null;
            timer = new Timer(_ =>
            {
                lock (server.Sync)
                {
                    timer.Dispose();
                    if (!session.Closed && session.Room != null && account.OnlinePrizeStep == step && account.OnlinePrizeReadyAt <= DateTime.UtcNow.AddMilliseconds(50))
                    {
                        session.Send("OnlinePrizeReady", 0, new { prizeId = PrizeId(step) });
                    }
                }
            }, null, seconds * 1000, Timeout.Infinite);
        }

        static string PrizeId(int step)
        {
            return "ONLINE" + step;
        }

        /// <summary>GetOnlinePrize(prizeId): the ready step's coins, then the next step's countdown.</summary>
        void GetOnlinePrize(Session session, Message message)
        {
            Account account = session.Account;
            if (account.OnlinePrizeStep >= server.State.OnlinePrizes.Count
                || message.Str(0) != PrizeId(account.OnlinePrizeStep) || DateTime.UtcNow < account.OnlinePrizeReadyAt)
            {
                session.Send("GetOnlinePrize", WRONG_PARAM);
                return;
            }
            session.Give("COIN", server.State.OnlinePrizes[account.OnlinePrizeStep].Coin);
            account.OnlinePrizeStep++;
            session.Send("GetOnlinePrize", 0);
            StartOnlinePrize(session);
        }

        #endregion

        #region Red packet

        /// <summary>BriberyPrizeStatus: {status, nowBullet, maxBullet, ms}: shots toward the red packet until the day ends.</summary>
        void SendBribery(Session session)
        {
            Account account = session.Account;
            int target = server.State.BriberyTarget;
            int status = account.BriberyTakenDay == DateTime.Today ? Finish : account.BriberyShots >= target ? Ready : Cooldown;
            int ms = (int)(DateTime.Today.AddDays(1) - DateTime.Now).TotalMilliseconds;
            session.Send("BriberyPrizeStatus", 0, new { status, nowBullet = Math.Min(account.BriberyShots, target), maxBullet = target, ms });
        }

        void Shot(Session session)
        {
            Account account = session.Account;
            if (account.BriberyTakenDay != DateTime.Today && account.BriberyShots < server.State.BriberyTarget)
            {
                account.BriberyShots++;
                if (account.BriberyShots == server.State.BriberyTarget)
                {
                    SendBribery(session);
                }
            }
        }

        /// <summary>GetBriberyPrize: the red packet's coins, once the shots are fired, once a day.</summary>
        void GetBriberyPrize(Session session, Message message)
        {
            Account account = session.Account;
            if (account.BriberyTakenDay == DateTime.Today)
            {
                session.Send("GetBriberyPrize", BRIBERY_PRIZE_ALREADY_GOT);
                return;
            }
            if (account.BriberyShots < server.State.BriberyTarget)
            {
                session.Send("GetBriberyPrize", BRIBERY_PRIZE_NOT_READY);
                return;
            }
            account.BriberyTakenDay = DateTime.Today;
            account.BriberyShots = 0;
            session.Give("COIN", server.State.BriberyCoin);
            session.Send("GetBriberyPrize", 0);
        }

        #endregion
    }
}
