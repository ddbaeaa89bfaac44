/*
 * Lets the player drag this piece onto its Target slot. While dragging, the Target's sprite is
 * shown as a guide. Releasing away from the slot tweens the piece back and turns its polygon
 * collider off until it arrives. Touching the Target trigger parents the piece to it, plays a
 * sound chosen by the current dish, stops all further dragging and broadcasts "FinishBaiPan".
 * Unless IsHideTips is set, a finger hint from the piece to just below the Target appears on press
 * and closes once the piece moves away or is released.
 */
using UnityEngine;
using DG.Tweening;

public class BaiPanCtrl : MonoBehaviour
{
    public GameObject Target;
    public bool IsHideTips;

    /// <summary>
    /// Local position captured in Start. Release tweens back to it, and the drag distance for
    /// closing the hint is measured from it.
    /// </summary>
    Vector3 _originPos;
    /// <summary>
    /// Cleared once the piece lands on Target, so the later drag and release handlers do nothing.
    /// </summary>
    bool _isCanMove;

    void Start()
    {
        _originPos = transform.localPosition;
        _isCanMove = true;
    }

    private void OnMouseDown()
    {
        if (!IsHideTips)
        {
            Singleton<Finger_Tips>.Instance.ShowFinger(transform.position, Target.transform.position + new Vector3(0, -0.5f, 0), 1.5f);
        }
    }

    // 菜
    private void OnMouseDrag()
    {
        if (_isCanMove)
        {
            Target.GetComponent<SpriteRenderer>().enabled = true;
            Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // The z is dropped to 0 so the piece stays on the sprite plane and not at the depth
            // returned by ScreenToWorldPoint.
            transform.position = new Vector3(mousePos.x, mousePos.y);

            if (!IsHideTips)
            {
                // Closes the hint once the piece is more than 1 local unit from its start, for
                // example at (1.2, 0) from a start of (0, 0).
                if (Vector3.Distance(transform.localPosition, _originPos) > 1)
                {
                    Singleton<Finger_Tips>.Instance.CloseFinger();
                }
            }
        }
    }

    private void OnMouseUp()
    {
        if (_isCanMove)
        {
            Target.GetComponent<SpriteRenderer>().enabled = false;
            transform.DOLocalMove(_originPos, 0.3f).onComplete = OnMoveOriginPosComplete;
            // With the collider off, the piece cannot raise OnTriggerEnter2D on the way back.
            // OnMoveOriginPosComplete turns it on again.
            transform.GetComponent<PolygonCollider2D>().enabled = false;

            if (!IsHideTips)
            {
                Singleton<Finger_Tips>.Instance.CloseFinger();
            }
        }
    }

    private void OnMoveOriginPosComplete()
    {
        transform.GetComponent<PolygonCollider2D>().enabled = true;
    }



    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject == Target)
        {
            Debug.Log("摆盘的音效");
            if (SingletonNormal<GameData>.Instance.CurDish == Dish.牛肉饭 || SingletonNormal<GameData>.Instance.CurDish == Dish.油条)
            {
                Singleton<AudioManager>.Instance.PlayEffect("摆放装饰");
            }
            else
            {
                Singleton<AudioManager>.Instance.PlayEffect("摆放菜品");
            }
            
            Target.GetComponent<SpriteRenderer>().enabled = false;
            // Parenting first makes the zero local-position tween centre the piece on Target.
            transform.SetParent(Target.transform);
            transform.DOLocalMove(Vector3.zero, 0.3f);

            _isCanMove = false;

            MessageCenter.DispatchMessage("FinishBaiPan");
        }
    }
}
