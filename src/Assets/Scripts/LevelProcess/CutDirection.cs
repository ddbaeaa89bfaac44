/*
 * Names the directions a cut may take, with fixed integer values 0 through 8.
 */
using UnityEngine;

public enum CutDirection
{
    upDown = 0,
    leftRight = 1,
    unlimited = 2,
    up = 3,
    down = 4,
    left = 5,
    right = 6,
    LeftUpToRightDown = 7,
    RightUpToLeftDown = 8
}
