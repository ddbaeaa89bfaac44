/*
 * Shows one finger sprite, added in Awake and drawn at sorting order 100, that either slides from
 * one point to another or pulses in place. Each show first calls CloseFinger, which kills running
 * tweens, resets the scale and hides the object.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 手指提示：从一处滑到另一处，或在一处点击；显示期间物体处于激活状态
/// </summary>
public class Finger_Tips : Singleton<Finger_Tips>
{
    private SpriteRenderer _finger;

    private void Awake()
    {
        _finger = gameObject.AddComponent<SpriteRenderer>();
        _finger.sprite = Resources.Load<Sprite>("Sprite/手指");
        _finger.sortingOrder = 100;
        gameObject.SetActive(false);
    }

    public void ShowFinger(Vector3 from, Vector3 to, float time, bool loop = false)
    {
        CloseFinger();
        gameObject.SetActive(true);
        transform.position = from;
        // Without loop, the finger stays shown at the end point until CloseFinger is called.
        Tweener tweener = transform.DOMove(to, time).SetEase(Ease.Linear);
        if (loop)
        {
            tweener.SetLoops(-1, LoopType.Restart);
        }
    }

    public void ShowFingerClick(Vector3 pos)
    {
        CloseFinger();
        gameObject.SetActive(true);
        transform.position = pos;
        transform.DOScale(0.8f, 0.5f).SetLoops(-1, LoopType.Yoyo);
    }

    public void CloseFinger()
    {
        transform.DOKill();
        transform.localScale = Vector3.one;
        gameObject.SetActive(false);
    }
}
