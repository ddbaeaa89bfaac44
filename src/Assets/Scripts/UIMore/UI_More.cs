using UnityEngine;

/// <summary>
/// 跳转到应用商店的游戏页
/// </summary>
public class UI_More : MonoBehaviour
{
    public void GoToApp(string packName)
    {
        Application.OpenURL("market://details?id=" + packName);
    }
}
