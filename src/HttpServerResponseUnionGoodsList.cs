/*
 * Serializable goods-list reply: a type string plus a typed response holding code, message and
 * goods.
 */
using UnityEngine;

[System.Serializable]
public struct HttpServerResponseUnionGoodsList
{
    public string type;
    public HttpServerResponseUnionGoodsListResponse respones;
}
