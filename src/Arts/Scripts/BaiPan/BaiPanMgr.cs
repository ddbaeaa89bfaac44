/*
 * Spawns the plating prefab for the current dish when the scene starts. It then counts
 * "FinishBaiPan" messages, and once the count reaches that dish's threshold it waits two seconds
 * and broadcasts the game-over messages. The listener is added in Awake and removed in OnDestroy,
 * so only this instance's lifetime is counted.
 */
using UnityEngine;
using DragonBones;

public class BaiPanMgr : MonoBehaviour
{
    /// <summary>
    /// Index 0 is spawned for Dish.三明治 and index 1 for Dish.油条; any other dish spawns nothing, so
    /// the array needs at least two entries.
    /// </summary>
    public GameObject[] _preBaiPanDishes;//三明治，油条

    /// <summary>
    /// Number of FinishBaiPan messages received so far; it is never reset.
    /// </summary>
    int _count;



    private void Awake()
    {
        MessageCenter.AddMsgListener("FinishBaiPan", OnFinishBaiPan);
    }

    private void OnDestroy()
    {
        MessageCenter.RemoveMsgListener("FinishBaiPan", OnFinishBaiPan);
    }


    void Start()
    {
        switch (SingletonNormal<GameData>.Instance.CurDish)
        {
            default:
                break;
            case Dish.三明治:
                GameObject.Instantiate(_preBaiPanDishes[0]);
                break;
            case Dish.油条:
                GameObject.Instantiate(_preBaiPanDishes[1]);
                break;
        }
    }

    void OnFinishBaiPan(MessageEntity msgEntity)
    {
        _count++;
        switch (SingletonNormal<GameData>.Instance.CurDish)
        {
            default:
                break;
            case Dish.三明治:
                // 三明治 needs 4 finished plating messages and 油条 needs 2; the comparison is `>=`, so
                // the count check also passes on later messages.
                if (_count >= 4)//三明治摆盘结束
                {
                    Debug.Log("完成三明治摆盘");
                    LoadToStartGameScene();
                }
                break;
            case Dish.油条:
                if (_count >= 2)
                {
                    Debug.Log("完成油条摆盘");
                    LoadToStartGameScene();
                }
                break;
        }
    }

    void LoadToStartGameScene()
    {
        // The two game-over messages go out 2 seconds after the threshold is reached, not
        // immediately.
        SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(2, () =>
        {
            MessageCenter.DispatchMessage("ShowGameOverEffect", null);
            MessageCenter.DispatchMessage("PLAY_GAMEOVER_ANIM", null);//游戏完成，播放animator动画
        });
    }
}
