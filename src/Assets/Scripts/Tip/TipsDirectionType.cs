/*
 * Eight tip directions, numbered 0 to 7 in declaration order.
 */
using UnityEngine;

public enum TipsDirectionType
{
    upDown,leftRight,up,down,left,right,rotate,free
}
