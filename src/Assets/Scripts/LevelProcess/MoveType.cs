/*
 * Ten move kinds numbered 0 to 9 by position; reordering renumbers them.
 */
using UnityEngine;

public enum MoveType
{
    left, right, up, down, rotateRight, rotateLeft, leftRight, press, LeftUpToRightDown, RightUpToLeftDown
}
