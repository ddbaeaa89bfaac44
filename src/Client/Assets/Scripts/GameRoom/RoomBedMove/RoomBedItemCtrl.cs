/*
 * Drag-to-target bed item that may have a DragonBones armature. A press raises sorting to 85,
 * plays "Click" and can show a finger hint toward a point just below the target. Releasing tweens
 * it back to its start and restores sorting. Reaching the target reparents it, slides it to
 * Offset, then shrinks it to half size while it sinks before it is destroyed and "BedItemFinish"
 * is dispatched.
 */
using DG.Tweening;
using UnityEngine;
using DragonBones;

public class RoomBedItemCtrl : MoveToTarget_Base {
    private UnityArmatureComponent _bone;
    /// <summary>
    /// Overrides the base Start to also cache the armature. _bone can be null for sprite-only
    /// items, and later uses check for that.
    /// </summary>
    protected override void Start() {
        _originPos = transform.localPosition;
        _originScale = transform.localScale;

        _isCanMove = true;
        _bone = GetComponentInChildren<UnityArmatureComponent>();
    }

    protected override void OnMouseDown(){
        if (!_isCanMove) return;
        if (!IsHideTips) Singleton<Finger_Tips>.Instance.ShowFinger(transform.position, Target.transform.position + new Vector3(0, -0.5f, 0), 1.5f, true);
        _curSp = transform.GetComponent<SpriteRenderer>();
        if (_curSp != null) { 
            _curSp.sortingOrder = 85;
        }
        if (_isCanMove && _bone != null) {
            _bone.animation.Play("Click", 1);
            _bone.sortingOrder = 85;
        }
    }

    protected override void OnMouseUp(){
        if (!_isCanMove) return;
        if (_isCanMove) { 
            transform.DOLocalMove(_originPos, 0.3f).onComplete = OnMoveOriginPosComplete;
            // With its collider off, the item gets no triggers or clicks while it returns.
            transform.GetComponent<Collider2D>().enabled = false;
            if (!IsHideTips) Singleton<Finger_Tips>.Instance.CloseFinger();
        }
        if (_curSp != null) {
            _curSp.sortingOrder = 50;
        }
        if (_isCanMove && _bone != null) {
            _bone.animation.Play("Static", 1);
            _bone.sortingOrder = 55;
        }
    }

    protected override void OnTriggerEnter2D(Collider2D collision){
        if (collision.gameObject == Target) { 
            GetComponent<Collider2D>().enabled = false;
            transform.SetParent(Target.transform);
            _isCanMove = false;
            transform.DOLocalMove(Vector3.zero + Offset, .3f).onComplete = () => {
                if (_bone != null) {
                    _bone.sortingOrder = 55;
                }
                if (_curSp != null) {
                    _curSp.sortingOrder = 50;
                }
                transform.DOScale(0.5f, 0.5f);
                // localPosition.y is read when this runs, after the slide, so the item sinks to
                // Offset.y minus 2.5.
                transform.DOLocalMoveY(transform.localPosition.y - 2.5f, 0.6f).onComplete = () => {
                    Destroy(gameObject);
                    MessageCenter.DispatchMessage("BedItemFinish");
                    Singleton<AudioManager>.Instance.PlayEffect(AudioEffect, false);
                };
            };
        }
    }
}
