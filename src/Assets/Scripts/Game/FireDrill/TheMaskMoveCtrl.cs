/*
 * Adapts the MoveToTarget_Base drag for a mask. When its trigger touches Target, both colliders
 * are disabled, the mask is parented to Target, and over 0.3 seconds it grows 0.2 and moves to
 * Offset. After that scale tween, the Rigidbody2D is removed, the mask settles to unit scale and
 * the child TheMaskCtrl is enabled for the tying steps.
 */
using UnityEngine;
using DG.Tweening;

public class TheMaskMoveCtrl : MoveToTarget_Base {

    protected override void Start()
    {
        // Stores local position and scale. _originScale is the base for the 0.2 enlargement on
        // arrival.
        _originPos = transform.localPosition;
        _originScale = transform.localScale;
        _isCanMove = true;
    }

    protected override void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject == Target)
        {
            Debug.Log("MoveToTarget_Base派生类音效");
            Singleton<AudioManager>.Instance.PlayEffect(AudioEffect);
            GetComponent<Collider2D>().enabled = false;
            collision.gameObject.GetComponent<Collider2D>().enabled = false;
            transform.SetParent(Target.transform);
            transform.DOScale(_originScale + new Vector3(0.2f, 0.2f, 0.2f), 0.3f).onComplete = OnDoScaleComplete;
            transform.DOLocalMove(Vector3.zero + Offset, 0.3f);
            _isCanMove = false;
            if(Singleton<Finger_Tips>.Instance != null)
            {
                Singleton<Finger_Tips>.Instance.CloseFinger();
            }
            GetComponentInChildren<DragonBones.UnityArmatureComponent>().animation.Play("Finish");
            // Finish plays on the mask's own armature, and Idle2 plays on the first armature under
            // Target's parent.
            collision.gameObject.transform.parent.gameObject.GetComponentInChildren<DragonBones.UnityArmatureComponent>().animation.Play("Idle2");
        }
    }

    protected override void OnDoScaleComplete()
    {
        Destroy(GetComponent<Rigidbody2D>());
        transform.DOScale(Vector3.one, 0.2f);
        GetComponentInChildren<TheMaskCtrl>().enabled = true;
    }
}
