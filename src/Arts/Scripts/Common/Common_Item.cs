/*
 * Base drag-and-drop item driven by a per-frame state machine. In idle, a mouse press whose masked
 * raycast hits objTouch starts a drag. While touched, the item follows the cursor and keeps the
 * original grab offset. On release it calls TouchUpOnHit if a trigger tagged hitTag is still
 * overlapping; otherwise it slides back to originPos and becomes idle again. The default state is
 * disable, the first enum value, and Start does nothing, so subclasses must set originPos and
 * state themselves before input is read.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Common_Item : MonoBehaviour
{
    public GameObject objTouch;

    public LayerMask mask;

    public string hitTag;

    /// <summary>
    /// Last overlapping object whose tag equals hitTag; it is cleared only when that same object
    /// exits.
    /// </summary>
    protected GameObject objHit = null;

    protected enum State
    {
        disable,
        idle,
        touch,
        wait,
        other,
        back
    }

    /// <summary>
    /// Offset from the item's position to the cursor at grab time, so the item does not jump its
    /// centre to the cursor.
    /// </summary>
    protected Vector2 dis = Vector2.zero;

    protected State state;

    protected Vector2 originPos = Vector2.zero;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    public virtual void Update()
    {
        // Only the current state's handler runs each frame; disable, wait and other are empty
        // hooks for subclasses.
        switch (state)
        {
            case State.disable:
                UpdateDisable();
                break;
            case State.idle:
                UpdateIdle();
                break;
            case State.touch:
                UpdateTouch();
                break;
            case State.wait:
                UpdateWait();
                break;
            case State.other:
                UpdateOther();
                break;
            case State.back:
                UpdateBack();
                break;
        }
    }

    protected virtual void UpdateIdle()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // Presses over a UI element are ignored, so tapping a button does not also pick up the
            // item.
            if (EventSystem.current != null && EventSystem.current.IsPointerOverGameObject())
            {
                Debug.Log("点击到UI返回");
                return;
            }

            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            // Only colliders in mask are tested within a distance of 1, and the hit must be
            // objTouch itself; a hit on any other collider does not start a drag.
            RaycastHit2D hit2D = Physics2D.Raycast(ray.origin, ray.direction, 1.0f, mask);
            if (hit2D)
            {
                if (hit2D.collider.gameObject == objTouch)
                {
                    Debug.Log("点中" + hit2D.collider.gameObject.name);
                    TouchDown();
                }
            }
        }
    }

    public virtual void UpdateBack()
    {
        // Moves back at 30 world units per second and switches to idle once within 0.01 units of
        // originPos.
        transform.position = Vector2.MoveTowards(transform.position,originPos,Time.deltaTime * 30);
        if(((Vector2)transform.position- originPos).magnitude<=0.01)
        {
            Idle();
        }
    }

    public virtual void TouchDown()
    {
        Vector2 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        dis = mousePos - (Vector2)transform.position;
        state = State.touch;
        // Picking up the item hides the finger hint, if a Finger_Tips instance exists.
        if (Singleton<Finger_Tips>.Instance != null)
        {
            Singleton<Finger_Tips>.Instance.CloseFinger();
        }
    }

    public virtual void UpdateTouch()
    {
        FollowMouse();
        // FollowMouse runs before the release check, so the drop is evaluated at the release
        // frame's position.
        if (Input.GetMouseButtonUp(0))
        {
            if (objHit != null)
                TouchUpOnHit();
            else
                TouchUp();
        }
    }

    public virtual void FollowMouse()
    {
        transform.position = (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition) - dis;
    }

    public virtual void Idle()
    {
        state = State.idle;
    }

    public virtual void TouchUp()
    {
        state = State.back;
    }

    public virtual void TouchUpOnHit()
    {

    }

    public virtual void UpdateWait()
    {
        
    }

    public virtual void UpdateDisable()
    {

    }

    public virtual void UpdateOther()
    {

    }

    public virtual void OnHitEnter(Collider2D collision)
    {
        objHit = collision.gameObject;
    }
    public virtual void OnHitExit(Collider2D collision)
    {
        // Only the remembered object clears objHit, so another tagged trigger leaving does not
        // drop the current target.
        if(objHit == collision.gameObject)
        {
            objHit = null;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == hitTag)
        {
            OnHitEnter(collision);
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == hitTag)
        {
            OnHitExit(collision);
        }
    }
}
