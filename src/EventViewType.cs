/*
 * View types with Idle at 0 as the default, then Event at 1 and Notic at 2.
 */
using UnityEngine;


public enum EventViewType
{
    Idle,
    Event,
    Notic,
}
