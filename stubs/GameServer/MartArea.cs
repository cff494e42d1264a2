// Stand-in for the game server's mart: real-world prizes (martItemInfoes) exchanged for torpedoes, each order
// kept with the contact details the player gave.
using System.Text.Json.Nodes;

namespace GameServer
{
    /// <summary>One mart order: who, which entry (index), and the contact details.</summary>
    public class MartOrder
    {
        public Account Account;
        public int Index;
        public string Name, Phone, QQ, IdCard;
    }

    public partial class State
    {
        public List<MartOrder> MartOrders = new List<MartOrder>();
    }

    public class MartArea : Area
    {
        const int MARKET_EXCHANGE_LESS_ITEM = 292;

        public override void Register()
        {
            server.Socket.On("MarketExchange", MarketExchange);
        }

        /// <summary>MarketExchange(name, phone, qq, idCard, index): the entry's cost taken from the items, the order kept; the item list, then the answer.</summary>
        void MarketExchange(Session session, Message message)
        {
            Account account = session.Account;
            int index = message.Int(4);
            JsonNode item = server.Data.Row("martItemInfoes", "index", index);
            if (item == null)
            {
                session.Send("MarketExchange", WRONG_PARAM);
                return;
            }
            string costId = (string)item["cost"]?["id"] ?? string.Empty;
            int cost = (int)GameData.Number(item["cost"]?["count"]);
            if (!account.Items.TryGetValue(costId, out int owned) || owned < cost)
            {
                session.Send("MarketExchange", MARKET_EXCHANGE_LESS_ITEM);
                return;
            }
            account.Items[costId] = owned - cost;
            server.State.MartOrders.Add(new MartOrder { Account = account, Index = index, Name = message.Str(0), Phone = message.Str(1), QQ = message.Str(2), IdCard = message.Str(3) });
            session.SendItemList();
            session.Send("MarketExchange", 0);
        }
    }
}
