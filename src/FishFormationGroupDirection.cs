/*
 * Four movement directions for a formation group, with ToTop at 0.
 */
using UnityEngine;

public enum FishFormationGroupDirection
{
    ToTop,
    ToBottom,
    ToLeft,
    ToRight,
}
