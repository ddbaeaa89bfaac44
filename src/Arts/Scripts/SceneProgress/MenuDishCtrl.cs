/*
 * A click on this object's collider stores its dish, and the dish's name as text, in GameData,
 * then loads that dish's first step scene.
 */
using UnityEngine;

/// <summary>
/// 早餐菜单上的一道菜：点击选定它，进入它的第一步
/// </summary>
public class MenuDishCtrl : MonoBehaviour
{
    [SerializeField]
    private Dish _dish;

    private void OnMouseDown()
    {
        SingletonNormal<GameData>.Instance.CurDish = _dish;
        SingletonNormal<GameData>.Instance.DishName = _dish.ToString();
        // Other dishes are stored but load no scene.
        switch (_dish)
        {
            case Dish.三明治:
                SingletonNormal<SceneMgr>.Instance.LoadNextScene("煎鸡蛋");
                break;
            case Dish.油条:
                SingletonNormal<SceneMgr>.Instance.LoadNextScene("过滤鸡蛋");
                break;
        }
    }
}
