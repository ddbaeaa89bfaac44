/*
 * Runs a one-time, click-started sequence on a DragonBones bottle. A click moves it to a fixed
 * point and plays "Open"; three seconds after the click it shrinks and tilts, and one second later
 * it starts bobbing vertically without end. Each colliding object whose name contains "雪种" is
 * counted and destroyed, and the first three each play the matching "Step" animation. When "Step3"
 * completes, the bob is stopped, rotation and scale are restored and "Close" plays. When "Close"
 * completes, "FinishAddBottle" is dispatched and the bottle returns to where it started.
 */
using System;
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Plugins.Options;
using UnityEngine.UI;
using DG.Tweening.Core;
using DragonBones;

public class BottleCtrl :MonoBehaviour
{
    #region Public Property


    #endregion

    #region Private Property
    private UnityArmatureComponent _bone;

    /// <summary>
    /// Set by the first click and never cleared, so each instance runs the sequence only once.
    /// </summary>
    private bool _isReady = false;

    /// <summary>
    /// Counts accepted collisions and keeps rising past three. Only values 1 to 3 map to "Step1" to
    /// "Step3".
    /// </summary>
    private int _count = 0;

    private Vector2 _originPos;
    private Vector2 _originScale;
    #endregion

    #region Unity Method

    private void Awake()
    {
        
    }

    private void OnDestroy()
    {
       
    }

    private void Start()
    {
        _bone = GetComponent<UnityArmatureComponent>();
        _bone.AddDBEventListener("complete", OnBoneAnimFinish);
        // Start-time position and scale. They are restored after "Step3" and "Close", so the
        // bottle must not be tweened before Start runs.
        _originPos = transform.position;
        _originScale = transform.localScale;
    }


    private void OnMouseDown()
    {
        if (_isReady)
        {
            return;
        }
        _isReady = true;
        // Drawn above other sprites while in use. The order drops back to 4 once the bottle has
        // moved home.
        _bone.sortingOrder = 60;
        transform.DOMove(new Vector3(-3f, 2.5f), 1f).onComplete = () =>
        {
            _bone.animation.Play("Open", 1);
        };
        // The three-second wait is counted from the click, not from the end of "Open", which needs
        // about one second to move first.
        SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(3f, () =>
        {
            transform.DOScale(0.7f, 1f);
            transform.DORotate(new Vector3(0, 0, -90f), 1f);
            SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(1f, () =>
            {
                BottleMove();
            });
            
        });
    }


    private void BottleMove()
    {
        // A loop count of -1 with Yoyo swings between the current Y and -2.5 forever. Only the
        // DOKill after "Step3" stops it.
        transform.DOMoveY(-2.5f, 2f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
    }


    private void OnBoneAnimFinish(string type, EventObject eo)
    {
        if (eo.animationState.name == "Step3")
        {
            // Kills every tween on the transform, including the endless yoyo, so the restoring
            // rotate and scale are not fought by it.
            transform.DOKill();
            transform.DORotate(new Vector3(0, 0, 0), 1f);
            transform.DOScale(_originScale, 1f).onComplete = () =>
            {
                _bone.animation.Play("Close", 1);
            };
        }
        if (eo.animationState.name == "Close")
        {
            MessageCenter.DispatchMessage("FinishAddBottle");
            SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(1f, () =>
            {
                transform.DOMove(_originPos, 1f).onComplete = () =>
                {
                    _bone.sortingOrder = 4;
                };
            });
        }
    }
    #endregion

    #region Private Method
    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.name.Contains("雪种"))
        {
            _count++;
            // A fourth or later collision, for example one that takes _count to 4, gets no punch
            // or animation, but the object is still destroyed.
            if(_count <= 3)
            {
                transform.DOPunchScale(new Vector3(0.2f, 0.2f), 0.2f, 10, 1f);
                _bone.animation.Play("Step" + _count, 1);
            }
            Destroy(col.gameObject);
        }
    }
    #endregion

    #region Public Method


    #endregion
}
