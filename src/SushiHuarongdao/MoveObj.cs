/*
 * Lets the player drag a puzzle piece along one axis by moving its Rigidbody2D. A three-state
 * machine advances in FixedUpdate: wait keeps the body frozen, moving follows the pointer on the
 * axis set by moveDirection, and finished slides it in a fixed direction after Finished is called.
 * Pointer down starts a drag only from wait, and pointer up or exit returns to wait.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MoveObj : MonoBehaviour,IPointerDownHandler,IPointerExitHandler,IPointerUpHandler {
    private enum MoveObjState
    {
        wait,
        moving,
        finished,
    }
    public GameObject objMove;
    public GameObject objTips;
    public MoveDirection moveDirection;
    private MoveObjState moveObjState = MoveObjState.wait;
    private float finishedMoveSpeed = 4f;
    /// <summary>
    /// Direction for the finished slide; it stays zero unless Finished receives moveRight.
    /// </summary>
    private Vector2 finishedMoveDt = Vector2.zero;
    /// <summary>
    /// Offset from the pointer to the piece at press time, so the piece keeps its grab point
    /// instead of snapping its centre to the pointer.
    /// </summary>
    private Vector3 dis = Vector3.zero;

    private void Start()
    {
        Wait();
    }
    private void FixedUpdate()
    {
        switch (moveObjState)
        {
            case MoveObjState.wait:
                UpdateWait();
                break;
            case MoveObjState.moving:
                UpdateMoving();
                break;
            case MoveObjState.finished:
                UpdateFinished();
                break;
            default:
                break;
        }
    }

    private void UpdateWait()
    {
    }

    private void UpdateMoving()
    {
        // Reads the mouse position on every physics step. Only the drag axis is replaced: a press
        // at x 2 on a piece at x 3 gives dis.x 1, so a pointer at x 5 moves the piece to x 6.
        var screenPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);

        var pos = objMove.transform.position;
        switch (moveDirection)
        {
            case MoveDirection.leftRight:
                pos.x = screenPoint.x;
                pos.x += dis.x;
                break;
            case MoveDirection.UpDown:
                pos.y = screenPoint.y;
                pos.y += dis.y;
                break;
            default:
                break;
        }
        objMove.transform.GetComponent<Rigidbody2D>().MovePosition(pos);
    }

    private void UpdateFinished()
    {
        Vector3 pos = objMove.transform.position;
        // Moves finishedMoveSpeed units per second along finishedMoveDt; nothing in this class
        // leaves this state.
        pos = pos + (Vector3) finishedMoveDt * Time.deltaTime*finishedMoveSpeed;
        objMove.transform.GetComponent<Rigidbody2D>().MovePosition(pos);
    }
    private void Wait()
    {
        dis = Vector3.zero;
        objTips.SetActive(false);
        // Freezing both position axes and rotation stops collisions from shifting the piece while
        // it is not being dragged.
        objMove.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezePositionY| RigidbodyConstraints2D.FreezePositionX| RigidbodyConstraints2D.FreezeRotation;
        moveObjState = MoveObjState.wait;
    }

    /// <summary>
    /// Can be called in any state. After it, pointer events are ignored, because each handler needs
    /// wait or moving.
    /// </summary>
    public void Finished( FinishedDirection moveDt)
    {
        switch (moveDt)
        {
            case FinishedDirection.moveRight:
                finishedMoveDt = Vector2.right;
                break;
            default:
                break;
        }
        dis = Vector3.zero;
        objTips.SetActive(false);
        moveObjState = MoveObjState.finished;
    }
    public void OnPointerDown(PointerEventData eventData)
    {
        if (moveObjState != MoveObjState.wait)
        {
            return;
        }
        Singleton<AudioManager>.Instance.PlayEffect("寿司华容道移动");
        // Computed in 2D, so dis.z is always 0.
        dis = (Vector2) objMove.transform.position - (Vector2) Camera.main.ScreenToWorldPoint(eventData.position);
        switch (moveDirection)
        {
            case MoveDirection.leftRight:
                // Unfreezes only the drag axis and keeps the other axis and rotation locked.
                objMove.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezePositionY| RigidbodyConstraints2D.FreezeRotation;
                break;
            case MoveDirection.UpDown:
                objMove.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezePositionX|RigidbodyConstraints2D.FreezeRotation;
                break;
            default:
                break;
        }
        objTips.SetActive(true);
        moveObjState = MoveObjState.moving;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (moveObjState != MoveObjState.moving)
        {
            return;
        }
        Wait();
    }

    /// <summary>
    /// Moving the pointer off the piece ends the drag the same way a release does.
    /// </summary>
    public void OnPointerExit(PointerEventData eventData)
    {
        if (moveObjState != MoveObjState.moving)
        {
            return;
        }
        Wait();
    }
}
