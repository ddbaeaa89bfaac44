using UnityEngine;

/// <summary>
/// 躲避游戏的一关
/// </summary>
public class DodgeGameLevel : MonoBehaviour
{
    public void Victory()
    {
    }
}
