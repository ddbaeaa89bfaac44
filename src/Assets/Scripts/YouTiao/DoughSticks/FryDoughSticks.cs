/*
 * A dough stick for frying. Each frame, its "StepAll" animation is jumped to the shared
 * Fry_Progress value, so its look follows the frying progress. A tap plays a sound, tweens it to
 * _traPos over 1 s and then sends "MoveComplete".
 */
using UnityEngine;
using DG.Tweening;
using DragonBones;

// 炸油条阶段的油条
public class FryDoughSticks : Common_Item
{
    [SerializeField] Transform _traPos;
    UnityArmatureComponent _bone;

    void Start()
    {
        state = State.idle;
        _bone = GetComponent<UnityArmatureComponent>();
    }

    public override void Update()
    {
        base.Update();
        _bone.animation.GotoAndPlayByProgress("StepAll", Singleton<Fry_Progress>.Instance.GetProgress());
    }

    public override void TouchDown()
    {
        // Moving to the wait state on the first tap keeps later taps from starting another tween.
        state = State.wait;
        Debug.Log("点击油条进锅的音效");
        Singleton<AudioManager>.Instance.PlayEffect("摆放装饰");
        transform.DOMove(_traPos.position, 1).onComplete = OnMoveComplete;
    }

    private void OnMoveComplete()
    {
        MessageCenter.DispatchMessage("MoveComplete");
    }
}
