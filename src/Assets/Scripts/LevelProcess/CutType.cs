/*
 * Two kinds of cut; fromTo is the default value 0.
 */
using UnityEngine;

public enum CutType
{
    fromTo,
    peel
}
