/*
 * Serializable union goods order: order id, integer rmb and coin, sign, ip, bill time and return
 * url.
 */
using UnityEngine;

[System.Serializable]
public struct HttpServerResponseUnionGoodsOrder
{
    public string orderid;
    public int rmb;
    public string sign;
    public int coin;
    public string ip;
    public string bill_time;
    public string return_url;
}
