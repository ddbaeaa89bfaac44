/*
 * The player object follows the pointer while it is dragged. Touching an Enemy-tagged trigger
 * plays a sound, blocks further hits and shows the retry UI, which is passed the remaining hp when
 * the level has hp icons. SetPlayerContinue allows hits again after one second.
 */
using UnityEngine;

/// <summary>
/// 躲避游戏的玩家
/// </summary>
public class DodgeGamePlayer : MonoBehaviour
{
    [SerializeField]
    private GameObject[] _hps;//血量（有血量的关卡才有）
    private int _hp;
    /// <summary>
    /// Starts true; each hit sets it false and only SetPlayerContinue sets it true again, so
    /// touches while the retry UI is up are ignored.
    /// </summary>
    private bool _isHit = true;//能否被撞到
    private DodgeGameUI _ui;

    void Start () {
        _ui = FindObjectOfType<DodgeGameUI>();
        _hp = _hps.Length;
        if (_hp > 0)
        {
            _ui.SetHp();
        }
    }

    //跟着手指拖动
    private void OnMouseDrag()
    {
        Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        pos.z = transform.position.z;
        transform.position = pos;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (!_isHit || collision.tag != "Enemy")
            return;
        _isHit = false;
        Debug.Log("撞到敌人");
        Singleton<AudioManager>.Instance.PlayEffect("kick");
        if (_hps.Length > 0)
        {
            _ui.SetAgainUI(_hp);
        }
        else
        {
            _ui.SetAgainUI();
        }
    }

    //被撞后继续，一秒后才会再被撞到
    public void SetPlayerContinue()
    {
        SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(1, () => {
            _isHit = true;
        });
    }

    public void ReduceHp()
    {
        _hp--;
        // After the decrement the index is the last visible icon: with 3 icons, the first call
        // hides _hps[2].
        _hps[_hp].SetActive(false);
    }
}
