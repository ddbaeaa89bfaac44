/*
 * Two movement axes; leftRight, value 0, is the default.
 */
using UnityEngine;

public enum MoveDirection
{
    leftRight,
    UpDown
}
