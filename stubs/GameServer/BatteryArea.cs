// Stand-in for the game server's cannons: upgrades of the gun value paid in diamonds (weaponUpgradeInfoes),
// cannon skins bought in diamonds (batteryInfoes) and the skin in use.
using System.Text.Json.Nodes;

namespace GameServer
{
    public class BatteryArea : Area
    {
        const int BATTERY_UPGRADE_LESS_DIAMOND = 231, BATTERY_BUY_LESS_DIAMOND = 232;

        public override void Register()
        {
            server.Socket.On("BatteryUpgrade", BatteryUpgrade);
            server.Socket.On("BatteryBuy", BatteryBuy);
            server.Socket.On("BatteryExchange", BatteryExchange);
        }

        static bool Owns(Account account, int index)
        {
            return account.Armory.Split(',').Contains(index.ToString());
        }

        /// <summary>BatteryUpgrade(gunValue): the next row from the present gun value, its diamonds charged and its coin prize paid; {gunValue}.</summary>
        void BatteryUpgrade(Session session, Message message)
        {
            Account account = session.Account;
            JsonNode row = server.Data.Row("weaponUpgradeInfoes", "needGunValue", account.MaxGunValue);
            if (row == null || (int)GameData.Number(row["resultGunValue"]) != message.Int(0))
            {
                session.Send("BatteryUpgrade", WRONG_PARAM);
                return;
            }
            if (!session.Pay("DIAMOND", (int)GameData.Number(row["needDiamond"])))
            {
                session.Send("BatteryUpgrade", BATTERY_UPGRADE_LESS_DIAMOND);
                return;
            }
            session.Give("COIN", (int)GameData.Number(row["coinPrize"]));
            account.MaxGunValue = message.Int(0);
            session.Send("BatteryUpgrade", 0, new { gunValue = account.MaxGunValue });
        }

        /// <summary>BatteryBuy(index): a skin not yet owned, its buyValue charged in diamonds; {index}.</summary>
        void BatteryBuy(Session session, Message message)
        {
            Account account = session.Account;
            int index = message.Int(0);
            JsonNode battery = server.Data.Row("batteryInfoes", "index", index);
            if (battery == null || Owns(account, index))
            {
                session.Send("BatteryBuy", WRONG_PARAM);
                return;
            }
            if (!session.Pay("DIAMOND", (int)GameData.Number(battery["buyValue"])))
            {
                session.Send("BatteryBuy", BATTERY_BUY_LESS_DIAMOND);
                return;
            }
            account.Armory += "," + index;
            session.Send("BatteryBuy", 0, new { index });
        }

        /// <summary>BatteryExchange(index): an owned skin put in use; {userId, index} to the player and to its room.</summary>
        void BatteryExchange(Session session, Message message)
        {
            Account account = session.Account;
            int index = message.Int(0);
            if (!Owns(account, index))
            {
                session.Send("BatteryExchange", WRONG_PARAM);
                return;
            }
            account.BatteryIndex = index;
            session.Send("BatteryExchange", 0, new { userId = account.UserId, index });
            session.Room?.Send("BatteryExchange", new { userId = account.UserId, index }, session);
        }
    }
}
