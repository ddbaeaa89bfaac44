/*
 * Takes the player through tying one mask: drag left on the first collider, drag right on the
 * second, then click the third. _maskState tracks the stage, and each success moves the enabled
 * collider forward in _cols. Update shows the finger hint and voice for the current stage whenever
 * the finger object is inactive. A click in the Click stage plays Middle, goes Idle and dispatches
 * TheMaskFinish two seconds later.
 */
using UnityEngine;
using DragonBones;
using DG.Tweening;
public class TheMaskCtrl : MonoBehaviour {

    private UnityArmatureComponent _bone;

    private Vector2 _startPos;
    private Vector2 _endPos;

    /// <summary>
    /// Child colliders in hierarchy order: 0 for the left pull, 1 for the right pull and 2 for the
    /// click, so at least three are needed.
    /// </summary>
    private Collider2D[] _cols;

    /// <summary>
    /// While true, Update shows no hints.
    /// </summary>
    public bool IsHideTips;

    private enum MaskState
    {
        Click,
        Left,
        Right,
        Idle
    }

    /// <summary>
    /// Starts at Left, so the first hint is the leftward drag.
    /// </summary>
    private MaskState _maskState = MaskState.Left;


	// Use this for initialization
	void Awake () {
		
	}

    private void OnDestroy()
    {

    }

    private void Start()
    {
        _bone = GetComponent<UnityArmatureComponent>();
        _cols = GetComponentsInChildren<Collider2D>();
        _cols[0].enabled = true;
    }

    // Update is called once per frame
    void Update () {
        if (IsHideTips)
            return;

        // CloseFinger is called after each success, and a new hint is shown on any frame where the
        // finger object is inactive. Idle shows nothing.
        if (!Singleton<Finger_Tips>.Instance.gameObject.activeSelf)
        {
            switch (_maskState)
            {
                case MaskState.Click:
                    Singleton<Finger_Tips>.Instance.ShowFingerClick(new Vector2(-3, -2));
                    VoiceManager.Instance.PlayVoices("点击取下前方的塞子");
                    break;
                case MaskState.Left:
                    Singleton<Finger_Tips>.Instance.ShowFinger(new Vector2(-4, -2.7f), new Vector2(-6.5f, -2.7f), 1.5f, true);
                    VoiceManager.Instance.PlayVoices("拉紧绳子");
                    break;
                case MaskState.Right:
                    Singleton<Finger_Tips>.Instance.ShowFinger(new Vector2(-0.8f, -2.7f), new Vector2(1.5f, -2.7f), 1.5f, true);
                    VoiceManager.Instance.PlayVoices("拉紧绳子");
                    break;
                case MaskState.Idle:
                    break;
            }
        }         
    }

    private void OnMouseDown()
    {
        // Press and release are turned into world units, and only their x values are compared.
        _startPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        if (_maskState == MaskState.Click)
        {
            MaskClick();
        }
    }

    private void OnMouseUp()
    {
        _endPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // Both checks run on the same release. After a successful left drag the state is Right,
        // but MaskRight then fails, because the drag went left.
        if(_maskState == MaskState.Left)
        {
            MaskLeft();
        }
        if(_maskState == MaskState.Right)
        {
            MaskRight();
        }
    }

    private void MaskClick()
    {
        _bone.animation.Play("Middle", 1);
        _maskState = MaskState.Idle;
        Singleton<Finger_Tips>.Instance.CloseFinger();
        SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(2, () =>
        {
            MessageCenter.DispatchMessage("TheMaskFinish", null);
        }
        );
        Singleton<AudioManager>.Instance.PlayEffect("系上");
    }

    private void MaskLeft()
    {
        // Needs a leftward drag of more than 2 units. For example, a press at x = -4 and a release
        // at -6.5 gives 2.5 and advances. The rope sound plays even on a short drag.
        if(_startPos.x - _endPos.x > 2f)
        {
            _bone.animation.Play("Left", 1);
            _maskState = MaskState.Right;
            _cols[0].enabled = false;
            _cols[1].enabled = true;
            Singleton<Finger_Tips>.Instance.CloseFinger();
        }
        Singleton<AudioManager>.Instance.PlayEffect("绳子");
    }

    private void MaskRight()
    {
        // Mirrors MaskLeft: the release must be more than 2 units right of the press. For example,
        // -0.8 to 1.5 gives 2.3.
        if(_endPos.x - _startPos.x > 2f)
        {
            _bone.animation.Play("Right", 1);
            _maskState = MaskState.Click;
            _cols[1].enabled = false;
            _cols[2].enabled = true;
            Singleton<Finger_Tips>.Instance.CloseFinger();
            Singleton<AudioManager>.Instance.PlayEffect("绳子");
        }
    }
}
