/*
 * At start, every enemy tweens endlessly toward its matching position at constant speed. Victory
 * stops and hides the enemies, plays the win sound and asks the DodgeGameUI for the next screen.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 躲避游戏的一关
/// </summary>
public class DodgeGameLevel : MonoBehaviour
{
    [SerializeField]
    private Transform[] _enemys;//敌人（猫机器人、炸弹、靶子）
    [SerializeField]
    private Vector3[] _enemyPos;//敌人移动到的位置
    [SerializeField]
    private float _enemyTime = 2;//移动一次的时间
    [SerializeField]
    private LoopType _loopType = LoopType.Yoyo;

    void Start () {
        for (int i = 0; i < _enemys.Length; i++)
        {
            // Index i pairs each enemy with _enemyPos[i], so that array needs at least as many
            // entries as _enemys.
            _enemys[i].DOMove(_enemyPos[i], _enemyTime).SetLoops(-1, _loopType).SetEase(Ease.Linear);
        }
    }

    public void Victory()
    {
        //敌人消失，显示下一关
        for (int i = 0; i < _enemys.Length; i++)
        {
            _enemys[i].DOKill();
            _enemys[i].gameObject.SetActive(false);
        }
        Singleton<AudioManager>.Instance.PlayEffect("win");
        FindObjectOfType<DodgeGameUI>().SetNextUI();
    }
}
