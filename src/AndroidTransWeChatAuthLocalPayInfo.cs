using UnityEngine;

/// <summary>
/// A pay order handed to the Android side as JSON: the order id, the money in RMB, the coins it
/// buys (amount) or the buy type, the pay server's return address and a spare extra field. body and
/// sign are filled for channels that need them.
/// </summary>
[System.Serializable]
public struct AndroidTransWeChatAuthLocalPayInfo
{
    public string order;
    public int money;
    public int amount;
    public int buyType;
    public string url;
    public string extra;
    public string body;
    public string sign;

    public AndroidTransWeChatAuthLocalPayInfo(string _order, int _money, int _amount, string _url, string _extra)
    {
        order = _order;
        money = _money;
        amount = _amount;
        buyType = 0;
        url = _url;
        extra = _extra;
        body = null;
        sign = null;
    }

    public AndroidTransWeChatAuthLocalPayInfo(string _order, int _money, int _buyType, string _extra)
    {
        order = _order;
        money = _money;
        amount = 0;
        buyType = _buyType;
        url = null;
        extra = _extra;
        body = null;
        sign = null;
    }
}
