/*
 * Names the currency a charge buys: Coin (0) or Diamond (1).
 */
using UnityEngine;

public enum ChargeTargetType
{
    Coin,
    Diamond
}
