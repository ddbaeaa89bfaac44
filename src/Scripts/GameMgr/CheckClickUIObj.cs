using UnityEngine.EventSystems;

/// <summary>
/// 检测是否点在 UI 上
/// </summary>
public static class CheckClickUIObj
{
    public static bool CheckIsClickUIObj()
    {
        return EventSystem.current != null && EventSystem.current.IsPointerOverGameObject();
    }
}
