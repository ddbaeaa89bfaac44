/*
 * Added to popped bread by BakeBreadMgr.BreadUp. A click, or a "Wall"-tagged trigger hit before
 * any click, shrinks the bread to 0.4 and moves it to (-7, -4) over 2 s. On arrival, its physics
 * is turned off and "BreadSuccess" is dispatched.
 */
using UnityEngine;
using DG.Tweening;

// 点击面包
public class BreadOnClick : MonoBehaviour
{
    /// <summary>
    /// Blocks a second click, so one bread cannot start another tween or count twice.
    /// </summary>
    bool _isClick;

    private void OnMouseDown()
    {
        if (_isClick)
            return;

        Debug.Log("点中面包音效");
        Singleton<AudioManager>.Instance.PlayEffect("碰2");

        Debug.Log("点中了");
        _isClick = true;

        transform.DOScale(0.4f, 2);
        transform.DOMove(new Vector3(-7, -4), 2).onComplete = OnMoveComplete;
    }

    private void OnMoveComplete()
    {
        // With physics off, gravity cannot pull the bread away from where it landed.
        GetComponent<Rigidbody2D>().simulated = false;
        MessageCenter.DispatchMessage("BreadSuccess");
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Wall")
        {
            // A bread already clicked and on its way ignores walls.
            if (_isClick)
                return;

            transform.DOScale(0.4f, 2);
            transform.DOMove(new Vector3(-7, -4), 2).onComplete = OnMoveComplete;
            // Turning the box collider off stops further wall hits and mouse clicks on it during
            // the tween.
            GetComponent<BoxCollider2D>().enabled = false;
        }
    }
}
