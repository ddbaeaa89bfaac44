/*
 * On click, plays the flying animation and flies the dragonfly linearly leftward by a random
 * distance, up 0 or 1 unit, over 5–9 seconds, then flips it and flies it back to its start before
 * returning to Idle.
 */
using DG.Tweening;
using UnityEngine;
using DragonBones;

public class DragonflyCtrl : MonoBehaviour
{
    private Vector2 _originPos;
    private UnityArmatureComponent _bone;

    private bool _isFlying;

    private void Start()
    {
        _originPos = transform.position;
        _bone = GetComponent<UnityArmatureComponent>();
    }

    private void OnMouseDown()
    {
        if (_isFlying)
            return;
        // _isFlying ignores clicks until the round trip ends.
        _isFlying = true;

        _bone.animation.Play("Fly2");
        transform.DOMove(
            _originPos + new Vector2(Random.Range(-15, -30), Random.Range(0, 2)),
            Random.Range(5, 10)).SetEase(Ease.Linear).onComplete = () =>
            {
                // Flipping makes the sprite face the return direction; it is unflipped once home.
                _bone.armature.flipX = true;
                transform.DOMove(_originPos, Random.Range(5, 10)).SetEase(Ease.Linear).onComplete = () =>
                {
                    _bone.animation.Play("Idle");
                    _bone.armature.flipX = false;
                    _isFlying = false;
                };
            };
    }
}
