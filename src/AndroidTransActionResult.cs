/*
 * Carries an Android transaction outcome: pay order, integer result and error text.
 */
using UnityEngine;

public struct AndroidTransActionResult
{
    public string payOrder;
    public int result;
    public string errorText;
}
