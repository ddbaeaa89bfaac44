/*
 * Unscrews one cover screw in two clicks, each spinning the head and shifting the screw up and
 * outward. After the second step the screw drops off screen and dispatches "FinishOneScrew". On
 * "CoverMoveFinish" it is put back and screwed in again. _isFreezing ignores clicks while a step
 * runs.
 */
using DG.Tweening;
using UnityEngine;

public class TheScrewCtrl : MonoBehaviour {
    public bool IsLeft;
    [SerializeField] private GameObject _screwUp;

    private Vector3 _pos;
    private bool _isFreezing;
    /// <summary>
    /// +1 for a left screw and -1 for a right one, so each step moves a left screw left and a right
    /// screw right.
    /// </summary>
    private int _xMoveDir;
    private int _count;
    private Vector2 _finishPos;

    private void Awake() {
        MessageCenter.AddMsgListener("CoverMoveFinish", OnCoverMoveFinish);
    }

    private void OnDestroy() {
        MessageCenter.RemoveMsgListener("CoverMoveFinish", OnCoverMoveFinish);
    }

    private void Start() {
        _pos = transform.localPosition;
        _xMoveDir = IsLeft ? 1 : -1;
    }

    //空调盖打开之后，要把螺丝归位
    private void OnCoverMoveFinish(MessageEntity msgEntity) {
        ScrewClose();
    }

    private void OnMouseDown() {
        ScrewRotate();
    }

    //拧螺丝
    private void ScrewRotate() { 
        if (_isFreezing) return;
        _isFreezing = true;
        _screwUp.transform.DOLocalRotate(new Vector3(0, 0, 700), 1.2f, RotateMode.LocalAxisAdd);
        Singleton<AudioManager>.Instance.PlayEffect("拧螺丝", false);
        // Example: from local (0,0), a left screw goes to (-0.15,0.3), then (-0.3,0.6), because
        // _pos is updated after each step.
        transform.DOLocalMove(new Vector3(_pos.x - 0.15f * _xMoveDir, _pos.y + 0.3f), 1.2f).onComplete = () => {
            _pos = transform.localPosition;
            _isFreezing = false;
            _count++;
            if (_count >= 2) {
                GetComponent<Collider2D>().enabled = false;
                _finishPos = transform.localPosition;
                SetOrderLayer();
                transform.DOLocalRotate(new Vector3(0, 0, 800), 1.5f, RotateMode.LocalAxisAdd);
                transform.DOMoveY(-7, 1.5f).onComplete = () => {
                    MessageCenter.DispatchMessage("FinishOneScrew");
                };
                Singleton<Finger_Tips>.Instance.CloseFinger();
            }
        };
    }

    private void SetOrderLayer(int order = 10) { 
        SpriteRenderer[] spList = GetComponentsInChildren<SpriteRenderer>();
        for (int i = 0; i < spList.Length; i++) {
            SpriteRenderer sp = spList[i];
            sp.sortingOrder = sp.sortingOrder + order;
        }
    }

    //归位动画
    private void ScrewClose() {
        // _finishPos was stored before the fall, and the +10 sorting boost is undone below.
        transform.localPosition = _finishPos;        
        transform.localEulerAngles = Vector3.zero;
        SetOrderLayer(-10);
        _screwUp.transform.DOLocalRotate(new Vector3(0, 0, -700), 2, RotateMode.LocalAxisAdd);
        // After two steps _pos is the start shifted by -0.3 times the direction in x and +0.6 in
        // y, so this target lands back at the start.
        transform.DOLocalMove(new Vector3(_pos.x + 0.3f * _xMoveDir, _pos.y - 0.6f), 1.5f).onComplete = () => {

        };
    }
}
