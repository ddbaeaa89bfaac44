using UnityEngine;

/// <summary>
/// 躲避游戏的玩家
/// </summary>
public class DodgeGamePlayer : MonoBehaviour
{
    public void SetPlayerContinue()
    {
    }

    public void ReduceHp()
    {
    }
}
