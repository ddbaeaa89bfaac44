using static Build;

/// <summary>The breakfast menu that the lobby's room 4 loads: the two dishes that have scenes.</summary>
public static class BreakfastMenu
{
    [Layout("菜单")]
    static void Layout()
    {
        MainCamera();
        Obj("三明治", -4, 0).Box(3, 3).gameObject.Add<MenuDishCtrl>().Set("_dish", Dish.三明治);
        Obj("油条", 4, 0).Box(3, 3).gameObject.Add<MenuDishCtrl>().Set("_dish", Dish.油条);
    }
}
