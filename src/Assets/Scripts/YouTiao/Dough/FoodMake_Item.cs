/*
 * A draggable ingredient. When dropped on its hit object, it snaps to that object's position plus
 * pullPos and plays its own BoneAnim once. After 0.5 s it sends StartMessage carrying
 * TargetBoneAnim as the key, and it plays the audioName sound. After DelayTime it sends
 * DoneMessage and, if IsDestroy is set, destroys itself. The optional tap hint is keyed by the
 * object's name, so TouchDown closes only this item's hint.
 */
using UnityEngine;
using DG.Tweening;
using DragonBones;

// 制作油条过程 食物容器
public class FoodMake_Item : Common_Item
{
    public string StartMessage;
    public string DoneMessage;
    public string BoneAnim;
    public string TargetBoneAnim;
    public float DelayTime;
    // 是否需要显示指示点击
    public bool IsShowTip;
    // 是否在完成动画后销毁
    public bool IsDestroy;
    /// <summary>
    /// Offset added to the hit object's position when the item snaps onto it.
    /// </summary>
    public Vector3 pullPos = new Vector3();
    public string audioName = "加粉末";

    void Start()
    {
        // 初始化
        originPos = transform.position;
        state = State.idle;

        // 显示提示
        if (IsShowTip)
        {
            Singleton<Tips_Touch>.Instance.ShowClicksOnPos(transform.position, Vector3.up, gameObject.name);
        }
    }

    // 触屏 点击物体回调
    public override void TouchDown()
    {
        base.TouchDown();
        if (IsShowTip)
        {
            Singleton<Tips_Touch>.Instance.CloseOneTip(gameObject.name);
        }
    }

    public override void TouchUpOnHit()
    {
        // 播放动画
        transform.position = objHit.transform.position + pullPos;
        // A play count of 1 plays the animation once.
        GetComponentInChildren<UnityArmatureComponent>().animation.Play(BoneAnim, 1);
        // 延迟一定时间到下一个部分
        SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(0.5f, () =>
        {
            // Listeners read TargetBoneAnim as the message key. For example, KneadDough plays that
            // key on its armature when StartMessage is "Play_Bone_Anim".
            MessageCenter.DispatchMessage(StartMessage, new MessageEntity(TargetBoneAnim));
        });

        Singleton<AudioManager>.Instance.PlayEffect(audioName);

        // This timer runs independently of the 0.5 s one. A DelayTime below 0.5, such as 0.3,
        // sends DoneMessage before StartMessage.
        SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(DelayTime, () =>
        {
            MessageCenter.DispatchMessage(DoneMessage);
            if (IsDestroy)
            {
                Destroy(gameObject);
            }
        });

        state = State.wait;
    }
}
