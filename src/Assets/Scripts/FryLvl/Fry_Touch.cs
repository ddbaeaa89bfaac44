/*
 * Handles a touch gesture on the pan for flipping or stirring. A configured movement is measured
 * frame by frame and added up until it reaches the configured length. The notify event is then
 * dispatched, a sound plays and the object deactivates. Start shows either a finger hint or a
 * directional hint at touchPos.
 */
using UnityEngine;

[System.Serializable]
public class FryTouchPhaseData
{
    public MoveType type;
    public float length;
    public string notifyEventType;
    public Vector2 touchPos;

    
}

/// <summary>
/// 翻东西
/// </summary>
public class Fry_Touch : Common_Item
{
    public bool isTipsFinger;
    public FryTouchPhaseData touchPhaseData;
    /// <summary>
    /// 当前长度
    /// </summary>
    private float curLength;

    /// <summary>
    /// 开始位置
    /// </summary>
    private Vector2 startPos = Vector2.zero;

    // Use this for initialization
    private void Start()
    {
        originPos = transform.position;
        state = State.idle;

        if (isTipsFinger)
        {
            Singleton<Tips_Touch>.Instance.ShowFinger(touchPhaseData.touchPos, 0);
        }
        else
        {
            Singleton<Tips_Touch>.Instance.Show(touchPhaseData.touchPos, touchPhaseData.type);
        }
    }

    public float GetProgress()
    {
        return curLength / touchPhaseData.length;
    }

    public override void TouchDown()
    {
        startPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        state = State.touch;
    }

    public override void UpdateTouch()
    {
        Vector2 newPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // startPos is reset every frame, so vec is only this frame's drag movement.
        Vector2 vec = newPos - startPos;
        switch (touchPhaseData.type)
        {
            case MoveType.up:
                if (vec.y > 0)
                {
                    curLength += Mathf.Abs(vec.y);
                }
                break;

            case MoveType.down:
                if (vec.y < 0)
                {
                    curLength += Mathf.Abs(vec.y);
                }
                break;

            // Angles around the object come from acos, signed by y, giving -π to π. Only a
            // decreasing angle within the same half-plane counts. For example, 1.0 to 0.8 adds
            // 0.2, and crossing the x axis adds nothing that frame.
            case MoveType.rotateRight:
                Vector2 vStart = startPos - (Vector2)transform.position;
                Vector2 vNew = newPos - (Vector2)transform.position;
                float radStart = Mathf.Acos(vStart.x / vStart.magnitude);
                radStart = vStart.y < 0 ? -radStart : radStart;
                float radNew = Mathf.Acos(vNew.x / vNew.magnitude);
                radNew = vNew.y < 0 ? -radNew : radNew;
                if (radStart > 0 && radNew > 0 && radNew < radStart)
                {
                    curLength += Mathf.Abs(radStart - radNew);
                }
                else if (radStart < 0 && radNew < 0 && radNew < radStart)
                {
                    curLength += Mathf.Abs(radStart - radNew);
                }
                break;
            case MoveType.press:
                // Press dispatches the event on every touch update instead of building up length.
                MessageCenter.DispatchMessage(touchPhaseData.notifyEventType);
                break;
        }

        curLength = curLength > touchPhaseData.length ? touchPhaseData.length : curLength;
        if (curLength >= touchPhaseData.length)
        {
            // Length is reset so that reactivating the object starts a fresh gesture.
            curLength = 0;
            Singleton<Tips_Touch>.Instance.Close();
            MessageCenter.DispatchMessage(touchPhaseData.notifyEventType);
            Debug.Log("翻锅音效");
            Singleton<AudioManager>.Instance.PlayEffect("翻锅");
            gameObject.SetActive(false);
        }
        startPos = newPos;
        // Releasing the mouse button returns the object to idle and stops updates until the next
        // touch.
        if (Input.GetMouseButtonUp(0))
        {
            state = State.idle;
        }
    }
}
