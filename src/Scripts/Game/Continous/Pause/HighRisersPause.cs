/*
 * Drives an in-game pause menu using button listeners wired in Start. Pausing slides the panel and
 * overlays into view, then stops game time. Continue and return each restore time first and slide
 * them back out. While paused, Update steps the armature's Idle animation by hand.
 */
using DragonBones;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class HighRisersPause:MonoBehaviour
{
    [SerializeField]
    Button _pausebtn;
    [SerializeField]
    Image[] _images;
    [SerializeField]
    Button _continuebtn;
    [SerializeField]
    Button _returnbtn;
    [SerializeField]
    GameObject _run;
    [SerializeField]
    UnityArmatureComponent _pauseDB;
    float _time = 0;
    /// <summary>
    /// When false, the pause menu still opens but Time.timeScale is never set to 0. Outside code
    /// sets it through SetTimeScaleBool.
    /// </summary>
    bool _canStopTime = true;

	void Start()
	{
        _pausebtn.onClick.AddListener(delegate { OnPause(); });
        _continuebtn.onClick.AddListener(delegate { OnContinue(); });
        _returnbtn.onClick.AddListener(delegate { OnReturn(); });
    }

    void Update()
    {
        if (Time.timeScale == 0)
        {
            // Uses unscaled time because scaled delta is zero while paused, so the Idle animation
            // is positioned from this running total instead.
            _time += Time.unscaledDeltaTime;
            _pauseDB.animation.GotoAndPlayByTime("Idle", _time);
        }
    }
    void OnReturn()
    {
        AudioManager.Instance.PlayEffect("点击");
        // Time is restored before any tween starts, because DOTween tweens use scaled time by
        // default and would not advance at a time scale of 0.
        Time.timeScale = 1;
        _images[1].transform.DOLocalMoveX(-1500, 0.2f).onComplete = delegate 
        {
            _images[0].DOFade(0, 0.2f);
            transform.DOLocalMoveY(0, 0.2f).onComplete = delegate 
            {
                _images[0].gameObject.SetActive(false);
                // The scene loads only after both nested tweens have completed.
                SceneMgr.Instance.LoadNextScene("游戏入口");
            };
        };
    }
    void OnContinue()
    {
        AudioManager.Instance.PlayEffect("点击");
        _run.SetActive(true);
        Time.timeScale = 1;
        _images[0].gameObject.SetActive(false);
        _images[1].transform.DOLocalMoveX(-1500, 0.2f).onComplete = delegate 
        {
            _continuebtn.transform.DOLocalMoveY(0, 0.5f);
            _returnbtn.transform.DOLocalMoveY(0, 0.5f);
            transform.DOLocalMoveY(0, 0.2f).onComplete = delegate
            {
                _pausebtn.interactable = true;
                _images[0].DOFade(0, 0.2f);
                _pauseDB.gameObject.SetActive(false);
            };
        };
    }
    void OnPause()
    {
        // Stays disabled until OnContinue's last tween finishes, which blocks a second pause while
        // the panels are moving.
        _pausebtn.interactable = false;
        AudioManager.Instance.PlayEffect("点击");
        _pauseDB.gameObject.SetActive(true);
        _run.SetActive(false);
        transform.DOLocalMoveY(370, 0.2f).onComplete = delegate 
        {
            _continuebtn.transform.DOLocalMoveY(1000, 0.5f);
            _returnbtn.transform.DOLocalMoveY(1000, 0.5f);
            _images[0].gameObject.SetActive(true);
            _images[0].DOFade(0.7f, 0.2f);
            _images[1].transform.DOLocalMoveX(0, 0.2f).onComplete = delegate
             {
                 if (!_canStopTime)
                     return;
                 // Time stops only at the end of the chain, since freezing it earlier would also
                 // freeze these tweens.
                 Time.timeScale = 0;
             };
        };
    }
    public void SetTimeScaleBool(bool canStopTime)
    {_canStopTime = canStopTime;}
}
