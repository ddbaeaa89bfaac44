/*
 * Four finishing moves, numbered 0 to 3; moveUp is the default.
 */
using UnityEngine;

public enum FinishedDirection
{
    moveUp,
    moveDown,
    moveLeft,
    moveRight
}
