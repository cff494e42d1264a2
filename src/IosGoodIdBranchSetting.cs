/*
 * Serializable iOS goods mapping from a charge tier and target currency to a goods id string.
 */
using UnityEngine;

[System.Serializable]
public struct IosGoodIdBranchSetting
{
    public ChargeValue type;
    public ChargeTargetType target;
    public string goodsId;
}
