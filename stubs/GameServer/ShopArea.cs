// Stand-in for the union-goods pay server and the game server's charge messages. Orders stay unpaid:
// only the pay provider's notice (a test setting ChargeOrder.Paid) makes one paid.
using System.Text.Json.Nodes;

namespace GameServer
{
    /// <summary>A coin order made by union_charge act=order.</summary>
    public class ChargeOrder
    {
        public string Id;
        public Account Account;
        public int Rmb;
        public int Coin;
        public string PayType;
        /// <summary>Set only by the pay provider's notice (a test): the money has arrived.</summary>
        public bool Paid;
        public bool Credited;
    }

    public partial class State
    {
        /// <summary>union_charge act=status: 0 App Store, 1 WeChat direct, 2 WeChat through HeePay.</summary>
        public int UnionStoreStatus = 2;
        public Dictionary<string, ChargeOrder> ChargeOrders = new Dictionary<string, ChargeOrder>();
    }

    public class ShopArea : Area
    {
        const int PAY_MONEY_INPROGRESS = 154; // ErrorDefine.PAY_MONEY_INPROGRESS
        const string DIAMOND_FOR_COINS = "6"; // EvroTixOrder pay type: diamonds bought with coins

        public override void Register()
        {
            server.Http.On("/union_charge", UnionCharge);
            server.Socket.On("EvroTixOrder", EvroTixOrder);
            server.Socket.On("EvroTixBuy", EvroTixBuy);
        }

        /// <summary>The goods of the branch data the client ships (androidGoodsList or diamondGoodsList).</summary>
        JsonArray goods(string list)
        {
            return server.Data.List(server.Data.Branch, list);
        }

        #region HTTP

        /// <summary>
        /// POST union_charge act=status|configs|order, signed with md5 over its fields and
        /// MobileIosRechargeKey. Answers {code, msg, data}.
        /// </summary>
        string UnionCharge(HttpRequest request)
        {
            string key = server.ServerSetting("MobileIosRechargeKey");
            string act = request["act"], mjid = request["mjid"], psId = request["psId"], gameid = request["gameid"], version = request["version"];
            string goodsid = request["goodsid"], payType = request["payType"], usrid = request["usrid"];
            string signed = act == "status" ? Crypto.Md5(key, mjid, psId, gameid, version)
                : act == "configs" ? Crypto.Md5(key, mjid, psId, gameid)
                : act == "order" ? Crypto.Md5(key, mjid, psId, version, goodsid, payType, request["versdk"], gameid, usrid, request["deviceType"])
                : null;
            if (signed == null)
            {
                return answer(1, "Unknown act", null);
            }
            if (signed != request["sign"])
            {
                return answer(1, "Bad signature", null);
            }
            if (act == "status")
            {
                return answer(0, string.Empty, server.State.UnionStoreStatus);
            }
            if (act == "configs")
            {
                return answer(0, string.Empty, goods("androidGoodsList").Select(g => new
                {
                    goodsid = (int)GameData.Number(g["goodsId"]),
                    iosItemid = (string)g["iosItemId"] ?? string.Empty,
                    price = (int)GameData.Number(g["rmbValue"]),
                    priceView = (string)g["rmbDesc"],
                    coin = (int)GameData.Number(g["coinValue"]),
                    coinView = (string)g["coinDesc"],
                    freeCoin = (int)GameData.Number(g["freeCoinValue"]),
                    freeView = (string)g["freeCoinDesc"] ?? string.Empty,
                }).ToArray());
            }
            JsonNode item = goods("androidGoodsList").FirstOrDefault(g => (string)g["goodsId"] == goodsid);
            Account account = server.State.FindByPuid(usrid);
            if (item == null || account == null)
            {
                return answer(1, "Unknown goods or user", null);
            }
            ChargeOrder order = new ChargeOrder
            {
                Id = Guid.NewGuid().ToString("N"),
                Account = account,
                Rmb = (int)GameData.Number(item["rmbValue"]),
                Coin = (int)(GameData.Number(item["coinValue"]) + GameData.Number(item["freeCoinValue"])),
                PayType = payType,
            };
            server.State.ChargeOrders[order.Id] = order;
            return answer(0, string.Empty, new
            {
                orderid = order.Id,
                rmb = order.Rmb,
                coin = order.Coin,
                sign = Crypto.Md5(order.Id, order.Rmb.ToString(), key),
                ip = "127.0.0.1",
                bill_time = DateTime.Now.ToString("yyyyMMddHHmmss"),
                // The client reads the pay link under this key.
                retun_url = "http://127.0.0.1:" + server.HttpPort + "/union_charge",
            });
        }

        static string answer(int code, string msg, object data)
        {
            return Session.Json(new { code, msg, data });
        }

        #endregion

        #region Socket

        /// <summary>
        /// EvroTixOrder(money, buyType, order, payType). Pay type 6 buys the diamonds of the
        /// diamond goods priced money at PreDiamondCostCoin coins each (both totals pushed); other
        /// pay types tell which way a union_charge order is being paid. Answers {order, payType}.
        /// </summary>
        void EvroTixOrder(Session session, Message message)
        {
            string orderId = message.Str(2), payType = message.Str(3);
            session.Send("EvroTixOrder", payType == DIAMOND_FOR_COINS ? buyDiamonds(session, message.Int(0)) : choosePayType(session, orderId, payType), new { order = orderId, payType });
        }

        int buyDiamonds(Session session, int money)
        {
            JsonNode item = goods("diamondGoodsList").FirstOrDefault(g => (int)GameData.Number(g["rmbValue"]) == money);
            if (item == null)
            {
                return WRONG_PARAM;
            }
            int diamonds = (int)GameData.Number(item["coinValue"]);
            if (!session.Pay("COIN", diamonds * server.State.PreDiamondCostCoin))
            {
                return LESS_COIN;
            }
            session.Give("DIAMOND", diamonds);
            return 0;
        }

        int choosePayType(Session session, string orderId, string payType)
        {
            ChargeOrder order = orderOf(session, orderId);
            if (order == null)
            {
                return WRONG_PARAM;
            }
            order.PayType = payType;
            return 0;
        }

        /// <summary>The session's own union_charge order of that id, or null.</summary>
        ChargeOrder orderOf(Session session, string orderId)
        {
            ChargeOrder order = server.State.ChargeOrders.GetValueOrDefault(orderId ?? string.Empty);
            return order != null && order.Account == session.Account ? order : null;
        }

        /// <summary>
        /// EvroTixBuy(order, iosOrder): the pending-order check. A paid order is credited once (coins,
        /// the charge total and VIP level, the first-charge sign; pushed) and answered 0; an unpaid
        /// one is answered PAY_MONEY_INPROGRESS. Answers {order, iosOrder}.
        /// </summary>
        void EvroTixBuy(Session session, Message message)
        {
            string orderId = message.Str(0);
            ChargeOrder order = orderOf(session, orderId);
            int code = order == null ? WRONG_PARAM : !order.Paid ? PAY_MONEY_INPROGRESS : 0;
            if (code == 0 && !order.Credited)
            {
                Account account = order.Account;
                order.Credited = true;
                account.Coin += order.Coin;
                account.SumRecharge += order.Rmb;
                foreach (JsonNode vip in server.Data.List(server.Data.Database, "vipInfoes"))
                {
                    if (GameData.Number(vip["chargeNeed"]) <= account.SumRecharge)
                    {
                        account.Vip = Math.Max(account.Vip, (int)GameData.Number(vip["index"]));
                    }
                }
                account.NewTask = "1" + account.NewTask.Substring(1);
                session.SendCoin();
                session.SendVip();
            }
            session.Send("EvroTixBuy", code, new { order = orderId, iosOrder = message.Str(1) });
        }

        #endregion
    }
}
