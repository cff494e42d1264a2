// Stand-in for the game server's daily ranking boards, computed from the accounts at the time of asking.
namespace GameServer
{
    public partial class Account
    {
        public DateTime Created = DateTime.Now;
    }

    public class RankArea : Area
    {
        // TopBoardDayType: 1 new players (by experience, accounts made today), 2 items sold today,
        // 3 items given today, 4 coins held.
        const int BOARD_NEW_USER = 1, BOARD_MOST_COIN = 4;
        const int BOARD_SIZE = 50;

        public override void Register()
        {
            server.Socket.On("TopBoardDay", TopBoardDay);
        }

        static long value(Account account, int boardType)
        {
            switch (boardType)
            {
                case BOARD_NEW_USER:
                    return account.Created.Date == DateTime.Today ? account.Exp : 0;
                case BOARD_MOST_COIN:
                    return account.Coin;
                default:
                    return account.DayCounts.GetValueOrDefault(Account.Today(boardType));
            }
        }

        static object row(Account account, int sort, long value)
        {
            return new { sort, nickName = account.Nickname, vip = account.Vip, value, avatar_index = account.AvatarIndex };
        }

        /// <summary>
        /// TopBoardDay(type): {boardType, infos:[ServerTopBoardInfo], self}. The players with a value
        /// above 0, the highest first, ranked from 1; self is the asking player's row, sort -1 when
        /// not on the board.
        /// </summary>
        void TopBoardDay(Session session, Message message)
        {
            int boardType = message.Int(0);
            List<Account> board = server.State.Accounts.Values.Where(a => value(a, boardType) > 0)
                .OrderByDescending(a => value(a, boardType)).Take(BOARD_SIZE).ToList();
            int rank = board.IndexOf(session.Account);
            session.Send("TopBoardDay", 0, new
            {
                boardType,
                infos = board.Select((a, i) => row(a, i + 1, value(a, boardType))).ToArray(),
                self = row(session.Account, rank < 0 ? -1 : rank + 1, value(session.Account, boardType)),
            });
        }
    }
}
