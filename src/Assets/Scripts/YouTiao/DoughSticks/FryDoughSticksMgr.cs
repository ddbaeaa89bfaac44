/*
 * Coordinates the frying stage. Start stops the pot armature and walks a click hint through three
 * points 1.5 s apart. "MoveComplete" is counted, and from the third one on, "Start" is dispatched.
 * "OPEN_FIRE" plays the "Fry" pot animation. "FryDough_Finish" shows the final game-over effect
 * and asks for progress "摆盘".
 */
using UnityEngine;
using DragonBones;

public class FryDoughSticksMgr : MonoBehaviour
{
    [SerializeField] UnityArmatureComponent _bone;

    /// <summary>
    /// Number of sticks that have reached the pot.
    /// </summary>
    int _count;

    private void Awake()
    {
        MessageCenter.AddMsgListener("MoveComplete", OnMoveComplete);
        MessageCenter.AddMsgListener("OPEN_FIRE", OnOpenFire);
        MessageCenter.AddMsgListener("FryDough_Finish", OnFryDoughFinish);
    }

    private void OnDestroy()
    {
        MessageCenter.RemoveMsgListener("MoveComplete", OnMoveComplete);
        MessageCenter.RemoveMsgListener("OPEN_FIRE", OnOpenFire);
        MessageCenter.RemoveMsgListener("FryDough_Finish", OnFryDoughFinish);
    }

    private void OnFryDoughFinish(MessageEntity msgEntity)
    {
        Debug.Log("完成炸油条");
        MessageCenter.DispatchMessage("ShowGameOverEffect", new MessageEntity("TheLastStep"));
        MessageCenter.DispatchMessage("SHOW_PROGRESS", new MessageEntity("摆盘"));
    }

    void Start()
    {
        _bone.animation.Stop();

        // Nested delays show the hints at 0 s, 1.5 s and 3 s, and close them at 4.5 s.
        Singleton<Finger_Tips>.Instance.ShowFingerClick(new Vector2(8, 2.6f));
        SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(1.5f, () =>
        {
            Singleton<Finger_Tips>.Instance.ShowFingerClick(new Vector2(8, -0.8f));
            SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(1.5f, () =>
            {
                Singleton<Finger_Tips>.Instance.ShowFingerClick(new Vector2(8, -4));
                SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(1.5f, () =>
                {
                    Singleton<Finger_Tips>.Instance.CloseFinger();
                });
            });
        });
    }

    // 开始开火了准备炸
    private void OnOpenFire(MessageEntity msgEntity)
    {
        // In DragonBones, a play count of -1 uses the count stored in the animation data.
        _bone.animation.Play("Fry", -1);
    }

    // 油条移动到指定位置
    private void OnMoveComplete(MessageEntity msgEntity)
    {
        _count++;
        // The check is >=, so a fourth "MoveComplete" would dispatch "Start" again.
        if(_count >= 3)
        {
            MessageCenter.DispatchMessage("Start");
        }
    }
}
