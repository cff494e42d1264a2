// Stand-in for the game server's bag: selling items, giving items to other players and the gift records.
namespace GameServer
{
    /// <summary>One item given from one player to another.</summary>
    public class Gift
    {
        public Account From;
        public Account To;
        public string ItemId;
        public int Count;
        public DateTime Time = DateTime.Now;
    }

    public partial class Account
    {
        /// <summary>Today's counters for the ranking boards: "&lt;yyyy-MM-dd&gt;/&lt;board type&gt;" -> value.</summary>
        public Dictionary<string, int> DayCounts = new Dictionary<string, int>();

        public static string Today(int boardType)
        {
            return DateTime.Today.ToString("yyyy-MM-dd") + "/" + boardType;
        }

        public void CountToday(int boardType, int count)
        {
            DayCounts[Today(boardType)] = DayCounts.GetValueOrDefault(Today(boardType)) + count;
        }
    }

    public partial class State
    {
        public List<Gift> Gifts = new List<Gift>();
    }

    public class BagArea : Area
    {
        const int ITEM_SALE_LESS_ITEM = 221;   // ErrorDefine.ITEM_SALE_LESS_ITEM
        const int ITEM_GIVE_WRONG_PUID = 222;  // ErrorDefine.ITEM_GIVE_WRONG_PUID
        const int ITEM_GIVE_LESS_ITEM = 223;   // ErrorDefine.ITEM_GIVE_LESS_ITEM
        const int ITEM_GIVE_LESS_COIN = 224;   // ErrorDefine.ITEM_GIVE_LESS_COIN
        public const int BOARD_ITEM_USE_SALE = 2, BOARD_ITEM_GIVE = 3;

        public override void Register()
        {
            server.Socket.On("ItemSale", ItemSale);
            server.Socket.On("ItemGive", ItemGive);
            server.Socket.On("UserGiveList", UserGiveList);
        }

        int saleValue(string itemId)
        {
            return (int)GameData.Number(server.Data.Item(itemId)?["saleValue"]);
        }

        /// <summary>ItemSale(itemId, count): saleValue coins each (the coins pushed), then {itemId, count}.</summary>
        void ItemSale(Session session, Message message)
        {
            Account account = session.Account;
            string itemId = message.Str(0) ?? string.Empty;
            int count = message.Int(1);
            if (count <= 0 || account.Items.GetValueOrDefault(itemId) < count)
            {
                session.Send("ItemSale", ITEM_SALE_LESS_ITEM);
                return;
            }
            if (saleValue(itemId) <= 0)
            {
                session.Send("ItemSale", WRONG_PARAM);
                return;
            }
            account.Items[itemId] -= count;
            account.CountToday(BOARD_ITEM_USE_SALE, count);
            session.Give("COIN", saleValue(itemId) * count);
            session.Send("ItemSale", 0, new { itemId, count });
        }

        /// <summary>
        /// ItemGive(itemId, puid, count): costs saleValue*count/1000 coins (pushed); the recipient gets
        /// the items (and its item list when online); then {itemId, count}.
        /// </summary>
        void ItemGive(Session session, Message message)
        {
            Account account = session.Account;
            string itemId = message.Str(0) ?? string.Empty;
            Account to = server.State.FindByPuid(message.Str(1) ?? string.Empty);
            int count = message.Int(2);
            if (to == null || to == account)
            {
                session.Send("ItemGive", ITEM_GIVE_WRONG_PUID);
                return;
            }
            if (count <= 0 || saleValue(itemId) <= 0 || account.Items.GetValueOrDefault(itemId) < count)
            {
                session.Send("ItemGive", ITEM_GIVE_LESS_ITEM);
                return;
            }
            if (!session.Pay("COIN", saleValue(itemId) * count / 1000))
            {
                session.Send("ItemGive", ITEM_GIVE_LESS_COIN);
                return;
            }
            account.Items[itemId] -= count;
            to.Items[itemId] = to.Items.GetValueOrDefault(itemId) + count;
            account.CountToday(BOARD_ITEM_GIVE, count);
            server.State.Gifts.Add(new Gift { From = account, To = to, ItemId = itemId, Count = count });
            session.Send("ItemGive", 0, new { itemId, count });
            server.SessionOf(to)?.SendItemList();
        }

        /// <summary>UserGiveList: {list:[{userName, isGiveOut, sendDate, itemId, itemCount}]}, the newest first.</summary>
        void UserGiveList(Session session, Message message)
        {
            Account account = session.Account;
            session.Send("UserGiveList", 0, new
            {
                list = server.State.Gifts.Where(g => g.From == account || g.To == account).Reverse().Select(g => new
                {
                    userName = g.From == account ? g.To.Nickname : g.From.Nickname,
                    isGiveOut = g.From == account,
                    sendDate = g.Time.ToString("yyyy-MM-dd HH:mm:ss"),
                    itemId = g.ItemId,
                    itemCount = g.Count,
                }).ToArray(),
            });
        }
    }
}
