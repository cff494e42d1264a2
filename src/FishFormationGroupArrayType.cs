/*
 * Array layouts for a formation group; Single is 0 and so the default.
 */
using UnityEngine;

public enum FishFormationGroupArrayType 
{
    Single,
    Alternate,
    Ordered,
    CenterAlternate,
}
