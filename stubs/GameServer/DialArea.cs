// Stand-in for the game server's daily dial: one spin a day, a prize drawn from the dial's slots.
namespace GameServer
{
    public partial class Account
    {
        /// <summary>The day of the last spin and the slot it stopped on.</summary>
        public DateTime DialDay = DateTime.MinValue;
        public string DialSlot;
    }

    public partial class State
    {
        /// <summary>The dial's slots (at most 10): slot id, item, count. An empty dial answers "no dial" (-10).</summary>
        public List<(string Id, string ItemId, int Count)> DialSlots = new List<(string, string, int)>
        {
            ("D1", "COIN", 100), ("D2", "DIAMOND", 5), ("D3", "TOOLSLOCK", 1), ("D4", "COIN", 500), ("D5", "TOOLSAUTO", 1),
            ("D6", "DIAMOND", 10), ("D7", "TOOLSRAGE", 1), ("D8", "COIN", 1000), ("D9", "TORPEDO_1", 1), ("D10", "COIN", 200),
        };
    }

    public class DialArea : Area
    {
        public override void Register()
        {
            server.Socket.On("DailyDialStatus", DailyDialStatus);
            server.Socket.On("DailyDialRoll", DailyDialRoll);
        }

        /// <summary>0: a spin is left today; -2: spun today; -10: no dial.</summary>
        int Status(Account account)
        {
            return server.State.DialSlots.Count == 0 ? -10 : account.DialDay == DateTime.Today ? -2 : 0;
        }

        /// <summary>DailyDialStatus: {status, errorText, prizeList: [{id, itemId, count}]} (DailyDialInfo).</summary>
        void DailyDialStatus(Session session, Message message)
        {
            int status = Status(session.Account);
            session.Send("DailyDialStatus", 0, new
            {
                status,
                errorText = status == -2 ? "Come back tomorrow for another spin." : string.Empty,
                prizeList = server.State.DialSlots.Select(s => new { id = s.Id, itemId = s.ItemId, count = s.Count }).ToArray(),
            });
        }

        /// <summary>DailyDialRoll: {id} of the slot drawn; the prize is credited and shown to every online player.</summary>
        void DailyDialRoll(Session session, Message message)
        {
            Account account = session.Account;
            if (Status(account) != 0)
            {
                session.Send("DailyDialRoll", WRONG_PARAM);
                return;
            }
            var slot = server.State.DialSlots[Random.Shared.Next(server.State.DialSlots.Count)];
            account.DialDay = DateTime.Today;
            account.DialSlot = slot.Id;
            session.Give(slot.ItemId, slot.Count);
            session.Send("DailyDialRoll", 0, new { id = slot.Id });
            server.ScreenBarrage(account, slot.ItemId, slot.Count);
        }
    }
}
