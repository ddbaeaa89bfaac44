/*
 * Lists three dishes, numbered 0, 1 and 2 in declaration order.
 */
using UnityEngine;

public enum Dish
{
    三明治,
    油条,
    牛肉饭,
}
