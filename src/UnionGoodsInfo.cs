using UnityEngine;

/// <summary>
/// One goods entry of the shop: its id at the pay server and in the App Store, the price in RMB and
/// the coins it buys (plus free coins), each with the text shown for it.
/// </summary>
[System.Serializable]
public struct UnionGoodsInfo
{
    public string goodsId;
    public string iosItemId;
    public int rmbValue;
    public string rmbDesc;
    public int coinValue;
    public string coinDesc;
    public int freeCoinValue;
    public string freeCoinDesc;

    public UnionGoodsInfo(HttpServerResponseUnionGoodsListGoods g)
    {
        goodsId = g.goodsid.ToString();
        iosItemId = g.iosItemid;
        rmbValue = g.price;
        rmbDesc = g.priceView;
        coinValue = g.coin;
        coinDesc = g.coinView;
        freeCoinValue = g.freeCoin;
        freeCoinDesc = g.freeView;
    }
}
