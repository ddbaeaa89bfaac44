/*
 * Each tip is a new child object with the finger sprite at sorting order 100 and a looping tween,
 * and it stays in _tips until closed. ShowClick, Show and ShowFinger first close every tip, while
 * both ShowClicksOnPos overloads add to the tips already shown. Closing destroys the objects,
 * either by name, all except Finger, or all of them.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 触摸提示：点击圈、按方向滑动的手指；每个提示是一个子物体
/// </summary>
public class Tips_Touch : Singleton<Tips_Touch>
{
    private const string FingerName = "Finger";

    private List<GameObject> _tips = new List<GameObject>();

    private GameObject CreateTip(string tipName, Vector3 pos)
    {
        GameObject go = new GameObject(tipName);
        go.transform.SetParent(transform);
        go.transform.position = pos;
        SpriteRenderer sp = go.AddComponent<SpriteRenderer>();
        sp.sprite = Resources.Load<Sprite>("Sprite/手指");
        sp.sortingOrder = 100;
        _tips.Add(go);
        return go;
    }

    //在某处显示点击
    public void ShowClick(Vector3 pos)
    {
        Close();
        CreateTip("Click", pos).transform.DOScale(0.8f, 0.5f).SetLoops(-1, LoopType.Yoyo);
    }

    //在某处按方向滑动
    public void Show(Vector3 pos, MoveType type)
    {
        Close();
        GameObject go = CreateTip(FingerName, pos);
        // Slides move 2 world units in 1 second and then restart at pos: left from x 5 runs to x
        // 3, then jumps back to 5.
        switch (type)
        {
            case MoveType.left:
                go.transform.DOMoveX(pos.x - 2, 1).SetLoops(-1, LoopType.Restart);
                break;
            case MoveType.right:
                go.transform.DOMoveX(pos.x + 2, 1).SetLoops(-1, LoopType.Restart);
                break;
            case MoveType.up:
                go.transform.DOMoveY(pos.y + 2, 1).SetLoops(-1, LoopType.Restart);
                break;
            case MoveType.down:
                go.transform.DOMoveY(pos.y - 2, 1).SetLoops(-1, LoopType.Restart);
                break;
            case MoveType.leftRight:
                // leftRight swings out to pos.x + 2 and back, rather than restarting.
                go.transform.DOMoveX(pos.x + 2, 1).SetLoops(-1, LoopType.Yoyo);
                break;
            case MoveType.LeftUpToRightDown:
                go.transform.DOMove(pos + new Vector3(2, -2), 1).SetLoops(-1, LoopType.Restart);
                break;
            case MoveType.RightUpToLeftDown:
                go.transform.DOMove(pos + new Vector3(-2, -2), 1).SetLoops(-1, LoopType.Restart);
                break;
            case MoveType.rotateRight:
                // LocalAxisAdd adds a full turn about z each second, so the loop keeps spinning
                // instead of ending at one angle.
                go.transform.DORotate(new Vector3(0, 0, -360), 1, RotateMode.LocalAxisAdd).SetLoops(-1, LoopType.Restart);
                break;
            case MoveType.rotateLeft:
                go.transform.DORotate(new Vector3(0, 0, 360), 1, RotateMode.LocalAxisAdd).SetLoops(-1, LoopType.Restart);
                break;
            // Any other MoveType pulses in place like a click.
            default:
                go.transform.DOScale(0.8f, 0.5f).SetLoops(-1, LoopType.Yoyo);
                break;
        }
    }

    //手指停在某处（type 0 为点击）
    public void ShowFinger(Vector3 pos, int type)
    {
        Close();
        // The tip is named Finger, so CloseAllClickTips leaves it in place.
        CreateTip(FingerName, pos).transform.DOScale(0.8f, 0.5f).SetLoops(-1, LoopType.Yoyo);
    }

    //在多个位置显示点击圈
    public void ShowClicksOnPos(Vector2[] poses, Color color)
    {
        foreach (Vector2 pos in poses)
        {
            GameObject go = CreateTip("Click", pos);
            go.GetComponent<SpriteRenderer>().color = color;
            go.transform.DOScale(0.8f, 0.5f).SetLoops(-1, LoopType.Yoyo);
        }
    }

    //在某物体上方显示点击圈，以物体名标记
    public void ShowClicksOnPos(Vector3 pos, Vector3 offset, string tipName)
    {
        // The tip is named by tipName, so CloseOneTip(tipName) can later remove just this circle.
        CreateTip(tipName, pos + offset).transform.DOScale(0.8f, 0.5f).SetLoops(-1, LoopType.Yoyo);
    }

    public void CloseOneTip(string tipName)
    {
        // FindAll returns a separate list, so removing from _tips inside the loop is allowed, and
        // every tip with that name is removed.
        foreach (GameObject go in _tips.FindAll(t => t.name == tipName))
        {
            _tips.Remove(go);
            Destroy(go);
        }
    }

    public void CloseAllClickTips()
    {
        foreach (GameObject go in _tips.FindAll(t => t.name != FingerName))
        {
            _tips.Remove(go);
            Destroy(go);
        }
    }

    public void Close()
    {
        foreach (GameObject go in _tips)
        {
            Destroy(go);
        }
        // Destroy takes effect at the end of the frame, but the list is cleared at once so later
        // calls never touch these objects.
        _tips.Clear();
    }
}
