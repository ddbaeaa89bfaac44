/*
 * When a dragged item touches Target, it stops moving, reparents and slides to Offset, then
 * destroys itself, dispatches "BedMoveItemFinish" and plays its sound.
 */
using DG.Tweening;
using UnityEngine;

public class BedMoveItemCtrl : MoveToTarget_Base {
  
    protected override void OnTriggerEnter2D(Collider2D collision) {
        if (collision.gameObject == Target) {
            _isCanMove = false;
            transform.SetParent(Target.transform);
            transform.DOLocalMove(Vector3.zero + Offset, .3f).onComplete = () => {
                Destroy(gameObject);
                MessageCenter.DispatchMessage("BedMoveItemFinish");
                Singleton<AudioManager>.Instance.PlayEffect(AudioEffect, false);
            };
        }
    }

}
