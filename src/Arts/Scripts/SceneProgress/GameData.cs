/*
 * Keeps player selection, current dish, minigame progress and gold as public fields; no player is
 * selected and gold starts at zero.
 */
using UnityEngine;

public class GameData : SingletonNormal<GameData>
{
    public bool IsSelectPlayer = false;
    public string PlayerName = null;
    ///<summary>当前制作的食物</summary>
    public Dish CurDish;
    ///<summary>当前食物名称</summary>
    public string DishName;

    ///<summary>小游戏进度</summary>
    public int Step;
    public int Gold = 0;
}
