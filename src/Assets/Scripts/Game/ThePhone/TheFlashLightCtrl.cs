/*
 * Lets the player drag a flashlight over a hidden-item scene. OnMouseDown records the grab offset,
 * and OnMouseDrag follows the pointer on the z = 0 plane with that offset. OnTriggerStay2D
 * remembers the last touched object in _colGo. While _circle is within 0.6 units of it, _isTarget
 * is set and the finger hint may show. With _isTarget set, a click on a collider tagged "Target"
 * within Mask collects that object. "GetPhoneItem" is dispatched at once. The object flies to a
 * corner while fading and shrinking, and at the end "GetItem" is sent with its name and it is
 * destroyed.
 */
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Plugins.Options;
using UnityEngine.UI;
using DG.Tweening.Core;

public class TheFlashLightCtrl : MonoBehaviour
{
    #region Public Property

    /// <summary>
    /// Limits the click overlap test in Update to these layers.
    /// </summary>
    public LayerMask Mask;

    #endregion

    #region Private Property

    [SerializeField]
    private GameObject _circle;

    private Vector3 _startPos;

    private Vector3 _offset;

    /// <summary>
    /// Never cleared. It keeps the last object reported by OnTriggerStay2D even after the
    /// flashlight moves away.
    /// </summary>
    private GameObject _colGo;

    private bool _isTarget;

    private bool _isShowTips = true;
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
    }

    private void Update()
    {
        // Only _isTarget is checked, so the clicked object need not be _colGo. Any "Target"-tagged
        // collider under the pointer is collected.
        if (_isTarget && Input.GetMouseButtonDown(0))
        {
            Vector2 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            Collider2D col = Physics2D.OverlapPoint(pos, Mask);
            if (col != null && col.tag == "Target")
            {
                GetItem(col.gameObject);
                MessageCenter.DispatchMessage("GetPhoneItem");
                Singleton<AudioManager>.Instance.PlayEffect("点击音效3");
            }
        }
    }

    private void OnMouseDown()
    {
        _startPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        _startPos.z = 0;
        // Keeps the grabbed point under the pointer instead of snapping the flashlight's centre to
        // it.
        _offset = transform.position - _startPos;
    }

    private void OnMouseDrag()
    {
        Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        pos.z = 0;
        transform.position = pos + _offset;

        if(_colGo != null)
        {
            if(Mathf.Abs(Vector3.Distance(_circle.transform.position, _colGo.transform.position)) < 0.6f)
            {
                if (!_isTarget)
                {
                    _isTarget = true;
                }
                // The hint only shows until the first item is collected.
                if (_isShowTips)
                {
                    Singleton<Finger_Tips>.Instance.ShowFingerClick(_colGo.transform.position);
                }
            }
            else
            {
                if (_isTarget)
                {
                    _isTarget = false;
                }
                Singleton<Finger_Tips>.Instance.CloseFinger();
            }
        }
    }
    #endregion

    #region Private Method

    private void GetItem(GameObject go)
    {
        go.GetComponent<SpriteRenderer>().sortingOrder = 60;
        go.GetComponent<SpriteRenderer>().DOFade(0.3f, 0.6f);
        go.transform.DOScale(0.1f, 0.6f);
        go.transform.DOMove(new Vector3(5.6f, 4f), 0.6f).onComplete = () =>
        {
            // go.name is read in the callback, before Destroy, and matched by FindItemUIMgr with
            // Contains.
            MessageCenter.DispatchMessage("GetItem", new MessageEntity(go.name));
            Destroy(go);
        };

        // The flags are reset immediately, not when the tween ends. The next collection needs the
        // circle to come near an object again during a drag.
        _isShowTips = false;
        _isTarget = false;
        //关闭提示
        Singleton<Finger_Tips>.Instance.CloseFinger();
    }
    #endregion

    #region Public Method


    #endregion

    #region Unity Method
    private void OnTriggerStay2D(Collider2D col)
    {
        // Runs every physics step for each overlapping collider, so with several overlaps _colGo
        // holds whichever was reported last.
        _colGo = col.gameObject;
    }
    #endregion
}
