/*
 * Serializable goods-list body: integer code, message and an array of goods entries.
 */
using UnityEngine;

[System.Serializable]
public struct HttpServerResponseUnionGoodsListResponse
{
    public int code;
    public string msg;
    public HttpServerResponseUnionGoodsListGoods[] data;
}
