// Stand-in for the union-goods pay server and the game server's charge messages. Orders stay unpaid:
// only the pay provider's notice (a test setting ChargeOrder.Paid) makes one paid.
using System.Text.Json;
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
        const int WRONG_PARAM = 2;            // ErrorDefine.WRONG_PARAM
        const int LESS_COIN = 3;              // ErrorDefine.LESS_COIN
        const int PAY_MONEY_INPROGRESS = 154; // ErrorDefine.PAY_MONEY_INPROGRESS
        const string DIAMOND_FOR_COINS = "6"; // EvroTixOrder pay type: diamonds bought with coins

        Server server;

        public override void Register(Server server)
        {
            this.server = server;
            server.Http.On("/union_charge", UnionCharge);
            server.Socket.On("EvroTixOrder", EvroTixOrder);
            server.Socket.On("EvroTixBuy", EvroTixBuy);
        }

        /// <summary>The goods of the branch data the client ships (androidGoodsList or diamondGoodsList).</summary>
        JsonArray goods(string list)
        {
            return server.Data.List(server.Data.Load("EvroTixAndroidPackage")["MainBranchSetting"].AsObject(), list);
        }

        #region HTTP

        /// <summary>
        /// POST union_charge act=status|configs|order, signed with md5 over its fields and
        /// MobileIosRechargeKey. Answers {code, msg, data}.
        /// </summary>
        string UnionCharge(HttpRequest request)
        {
            string key = server.ServerSetting("MobileIosRechargeKey");
            string mjid = request["mjid"], psId = request["psId"], gameid = request["gameid"], version = request["version"];
            switch (request["act"])
            {
                case "status":
                    if (Crypto.Md5(key, mjid, psId, gameid, version) != request["sign"])
                    {
                        return answer(1, "Bad signature", null);
                    }
                    return answer(0, string.Empty, server.State.UnionStoreStatus);
                case "configs":
                    if (Crypto.Md5(key, mjid, psId, gameid) != request["sign"])
                    {
                        return answer(1, "Bad signature", null);
                    }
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
                case "order":
                    string goodsid = request["goodsid"], payType = request["payType"], usrid = request["usrid"];
                    if (Crypto.Md5(key, mjid, psId, version, goodsid, payType, request["versdk"], gameid, usrid, request["deviceType"]) != request["sign"])
                    {
                        return answer(1, "Bad signature", null);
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
                    string returnUrl = "http://127.0.0.1:" + server.HttpPort + "/union_charge";
                    return answer(0, string.Empty, new
                    {
                        orderid = order.Id,
                        rmb = order.Rmb,
                        coin = order.Coin,
                        sign = Crypto.Md5(order.Id, order.Rmb.ToString(), key),
                        ip = "127.0.0.1",
                        bill_time = DateTime.Now.ToString("yyyyMMddHHmmss"),
                        return_url = returnUrl,
                    });
                default:
                    return answer(1, "Unknown act", null);
            }
        }

        static string answer(int code, string msg, object data)
        {
            return JsonSerializer.Serialize(new { code, msg, data }, Session.JsonOptions);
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
            Account account = session.Account;
            string orderId = message.Str(2), payType = message.Str(3);
            if (payType == DIAMOND_FOR_COINS)
            {
                JsonNode item = goods("diamondGoodsList").FirstOrDefault(g => (int)GameData.Number(g["rmbValue"]) == message.Int(0));
                if (item == null)
                {
                    session.Send("EvroTixOrder", WRONG_PARAM, new { order = orderId, payType });
                    return;
                }
                int diamonds = (int)GameData.Number(item["coinValue"]);
                int cost = diamonds * server.State.PreDiamondCostCoin;
                if (account.Coin < cost)
                {
                    session.Send("EvroTixOrder", LESS_COIN, new { order = orderId, payType });
                    return;
                }
                account.Coin -= cost;
                account.Diamond += diamonds;
                session.SendCoin();
                session.SendDiamond();
                session.Send("EvroTixOrder", 0, new { order = orderId, payType });
                return;
            }
            ChargeOrder order;
            if (!server.State.ChargeOrders.TryGetValue(orderId ?? string.Empty, out order) || order.Account != account)
            {
                session.Send("EvroTixOrder", WRONG_PARAM, new { order = orderId, payType });
                return;
            }
            order.PayType = payType;
            session.Send("EvroTixOrder", 0, new { order = orderId, payType });
        }

        /// <summary>
        /// EvroTixBuy(order, iosOrder): the pending-order check. A paid order is credited once (coins,
        /// the charge total and VIP level, the first-charge sign; pushed) and answered 0; an unpaid
        /// one is answered PAY_MONEY_INPROGRESS. Answers {order, iosOrder}.
        /// </summary>
        void EvroTixBuy(Session session, Message message)
        {
            string orderId = message.Str(0);
            ChargeOrder order;
            if (!server.State.ChargeOrders.TryGetValue(orderId ?? string.Empty, out order) || order.Account != session.Account)
            {
                session.Send("EvroTixBuy", WRONG_PARAM, new { order = orderId, iosOrder = message.Str(1) });
                return;
            }
            if (!order.Paid)
            {
                session.Send("EvroTixBuy", PAY_MONEY_INPROGRESS, new { order = orderId, iosOrder = message.Str(1) });
                return;
            }
            if (!order.Credited)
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
            session.Send("EvroTixBuy", 0, new { order = orderId, iosOrder = message.Str(1) });
        }

        #endregion
    }
}
