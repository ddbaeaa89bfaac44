/// <summary>
/// 通用帮助方法
/// </summary>
public static class GameHelper
{
    //0 到 length-1 打乱顺序
    public static int[] RandomTheNum(int length)
    {
        // Starts the range at 0; length is passed through as given.
        return IndexRandomNum.GetIndexRandomNum(0, length);
    }
}
