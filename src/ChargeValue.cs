/*
 * Ten charge tiers with implicit values, so each int is one less than its name: One is 0 and Ten
 * is 9.
 */
using UnityEngine;

public enum ChargeValue
{
    One,
    Two,
    Three,
    Four,
    Five,
    Six,
    Seven,
    Eight,
    Nine,
    Ten,
}
