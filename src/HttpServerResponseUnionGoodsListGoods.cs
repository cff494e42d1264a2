/*
 * Serializable goods entry with ids, and each integer amount paired with a display string: price
 * with priceView, coin with coinView, freeCoin with freeView.
 */
using UnityEngine;

[System.Serializable]
public struct HttpServerResponseUnionGoodsListGoods
{
    public int goodsid;
    public string iosItemid;
    public int price;
    public string priceView;
    public int coin;
    public string coinView;
    public int freeCoin;
    public string freeView;
}
