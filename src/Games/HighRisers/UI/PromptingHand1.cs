/*
 * Shows a pulsing tap hint. OnTipsPlay shows the child and starts a scale pulse. While time is
 * running and the hint has started, Update hides it on the first left click, then shows it again
 * after _waittime seconds without a click.
 */
using UnityEngine;
using DG.Tweening;

public class PromptingHand1 : MonoBehaviour
{
    public static PromptingHand1 Instance;
    [SerializeField] private Ease _ease = Ease.InOutBack;
    [SerializeField] private LoopType _loop;
    [SerializeField] private float _waittime;
    GameObject _tips;
    bool _tipsbool;
    bool _onclickbool;
    SpriteRenderer _sprite;
    float _time;
    bool _isplay;
    /// <summary>
    /// The last Awake to run wins, so Instance points to that object.
    /// </summary>
    private void Awake()
    {
        Instance = this;
    }
    private void Start()
    {
        _sprite = GetComponent<SpriteRenderer>();
        _isplay = false;
    }
    private void Update()
    {
        // When the time scale is 0, both click handling and the countdown stop.
        if (Time.timeScale != 0 && _isplay)
            OnClick();
    }
    public void OnTipsPlay()
    {
        if (_sprite == null)
        {
            _sprite = GetComponent<SpriteRenderer>();
        }
        _time = _waittime;
        transform.GetChild(0).gameObject.SetActive(true);
        _onclickbool = true;
        _tipsbool = true;
        SetTips();
        _isplay = true;
    }
    private void OnClick()
    {
        if (_onclickbool)
        {
            if (Input.GetMouseButtonDown(0))
            {
                _onclickbool = false;
                _tipsbool = false;
                transform.GetChild(0).gameObject.SetActive(false);
            }
        }
        else
        {
            // For example, with _waittime at 5, five seconds without a click reopens the hint, and
            // any click restarts the count.
            _time -= Time.deltaTime;
            if(Input.GetMouseButtonDown(0))
            {
                _time = _waittime;
            }
            if (_time <= 0)
            {
                OnTipsPlay();
            }
        }
    }
    /// <summary>
    /// Pulses between scale 1 and 0.7 by chaining tweens. Clearing _tipsbool ends the loop after
    /// the current cycle.
    /// </summary>
    private void SetTips()
    {
        if (_tipsbool)
        {
            Tweener tweener = transform.DOScale(1f, 0.3f).SetEase(_ease);
            tweener.onComplete = () =>
            {
                tweener = transform.DOScale(0.7f, 0.5f).SetEase(_ease);
                tweener.onComplete = () =>
                {
                    SetTips();
                };
            };
        }

    }
}
