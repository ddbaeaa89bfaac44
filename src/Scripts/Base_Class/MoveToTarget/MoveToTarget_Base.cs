/*
 * Lets a sprite be dragged with the mouse and dropped onto Target; a drop anywhere else tweens it
 * back to where it started. Start records the local position and scale, dragging follows the
 * cursor with an optional finger hint, and release starts the return tween with the collider off
 * until it ends. Touching Target during the drag reparents the object under Target, moves it to
 * Offset, locks dragging and, after a scale pulse, dispatches "FinishOne". Every handler is
 * virtual so subclasses can replace any step.
 */
using UnityEngine;
using DG.Tweening;


public class MoveToTarget_Base : MonoBehaviour
{
    public GameObject Target;
    public string AudioEffect;
    public string FailAE;

    public Vector3 Offset;
    public bool IsHideTips;

    protected Vector3 _originPos, _originScale;
    protected bool _isCanMove;
    protected SpriteRenderer _curSp;
    protected bool _isFail;

    protected virtual void Start()
    {
        // Local values: the return tween in OnMouseUp and the distance check in OnMouseDrag both
        // compare against this local position.
        _originPos = transform.localPosition;
        _originScale = transform.localScale;

        _isCanMove = true;

        transform.DOPunchScale(new Vector3(0.2f, 0.2f), 0.3f, 10, 1);
    }

    protected virtual void OnMouseDown()
    {
        //按钮不能拖拽
        if (!_isCanMove) return;

        if (!IsHideTips)
            Singleton<Finger_Tips>.Instance.ShowFinger(
                transform.position, Target.transform.position + new Vector3(0, -0.5f), 1.5f, true);

        _curSp = transform.GetComponent<SpriteRenderer>();
        // Raises the sprite by 10 while held so it draws above its neighbours; it is lowered again
        // on release or after a successful drop.
        if (_curSp != null) { _curSp.sortingOrder += 10; }
    }

    protected virtual void OnMouseDrag()
    {
        if (_isCanMove)
        {
            Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

            // z is forced to 0 so the sprite stays on the 2D plane whatever the camera depth.
            transform.position = new Vector3(mousePos.x, mousePos.y, 0);

            // The hint closes once the sprite is more than 2 local units from its start.
            if (!IsHideTips && Vector3.Distance(transform.localPosition, _originPos) > 2f)
            {
                Singleton<Finger_Tips>.Instance.CloseFinger();
            }
        }
    }

    protected virtual void OnMouseUp()
    {
        //按钮不能拖拽
        if (!_isCanMove) return;

        if (_isCanMove)
        {
            transform.DOLocalMove(_originPos,0.3f).onComplete = OnMoveOriginPosComplete;

            // The collider stays off during the 0.3 s return so no trigger fires mid-flight;
            // OnMoveOriginPosComplete turns it back on.
            transform.GetComponent<Collider2D>().enabled = false;

            if (!IsHideTips)
                Singleton<Finger_Tips>.Instance.CloseFinger();
        }
        if(_curSp != null) { _curSp.sortingOrder -= 10; }
    }

    protected virtual void OnMoveOriginPosComplete()
    {
        transform.GetComponent<Collider2D>().enabled = true;
        _isFail = false;
    }

    protected virtual void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject == Target)
        {
            Debug.Log("MoveToTarget_Base派生类音效");
            Singleton<AudioManager>.Instance.PlayEffect(AudioEffect);
            // Reparenting first makes the local move below land at Offset relative to Target.
            transform.SetParent(Target.transform);
            transform.DOScale(
                _originScale + new Vector3(0.2f, 0.2f, 0.2f),
                0.3f).onComplete = OnDoScaleComplete;
            transform.DOLocalMove(Vector3.zero + Offset, 0.3f);
            // Clearing this makes OnMouseUp skip the return tween, so the object stays on Target.
            _isCanMove = false;

            if (Singleton<Finger_Tips>.Instance != null)
                Singleton<Finger_Tips>.Instance.CloseFinger();
            _isFail = false;
        }
        else
        {
            _isFail = true;
        }
    }

    protected virtual void OnDoScaleComplete()
    {
        if (_curSp != null) { _curSp.sortingOrder -= 10; }
        transform.DOScale(_originScale, 0.2f);
        // Nothing in this class turns the collider back on after a successful drop, so the object
        // can no longer be dragged or hit.
        GetComponent<Collider2D>().enabled = false;
        MessageCenter.DispatchMessage("FinishOne");
    }
}
