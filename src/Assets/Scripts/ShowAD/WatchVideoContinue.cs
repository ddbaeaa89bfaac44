/*
 * Runs a "continue?" prompt and its follow-up. SetContinueUI shows the panel with localized
 * sprites, slides it in, then starts a looping wobble on the yes button. Yes runs AfterVideo,
 * which resumes time, hides the panel and plays a 3-2-1 countdown before sending the continue
 * messages. No, FailVideo or the load-fail button resumes time and sends the exit messages. Every
 * path talks to the rest of the game only through MessageCenter string messages.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class WatchVideoContinue : MonoBehaviour
{

    /// <summary>
    /// Set in Awake, so each newly awakened instance replaces the previous one.
    /// </summary>
    public static WatchVideoContinue Instance;

    private void Awake()
    {
        Instance = this;
    }

    public bool DodgeGame;
    public bool ShotGame;
    public bool HarvestingFruit;
    public bool SuperRotater;
    public bool AimedShot;
    [SerializeField]
    private GameObject _continueUI;
    [SerializeField]
    private Button[] _continuebtn;
    private int _continue;
    [SerializeField]
    private Text _time;
    AndroidJavaObject _activity;

    [SerializeField]
    private GameObject _showloadfailUI;
    [SerializeField]
    private Button _showloadfailbtn;

    public void CloseWatchVideo()
    {
        MessageCenter.DispatchMessage("CloseWatchVideo");
    }

    public void ShowLoadFail()
    {
        _showloadfailUI.SetActive(true);
        _continueUI.SetActive(false);
    }

    /// <summary>
    /// Only fetches the current Android activity through UnityPlayer and logs; nothing here
    /// triggers AfterVideo or FailVideo.
    /// </summary>
    public void WatchVideo()
    {
        using AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        _activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        Debug.Log("看广告继续");
    }

    public void AfterVideo()
    {
        // Time scale goes back to 1 before any tween starts, so the countdown tweens advance in
        // normal scaled time.
        Time.timeScale = 1f;
        _continueUI.SetActive(false);
        _time.gameObject.SetActive(true);
        _time.text = "3";
        // Each digit fades out and grows to scale 2 over 1s, then snaps back to full alpha and
        // scale 1 in 0.1s before the next digit; the whole countdown is about 1+0.1+1+0.1+1 =
        // 3.2s.
        _time.DOFade(0f, 1f);
        _time.transform.DOScale(2, 1f).onComplete = () =>
        {
            _time.text = "2";
            _time.DOFade(1f, 0.1f);
            _time.transform.DOScale(1, 0.1f).onComplete = () =>
            {
                _time.DOFade(0f, 1f);
                _time.transform.DOScale(2, 1f).onComplete = () =>
                {
                    _time.text = "1";
                    _time.DOFade(1f, 0.1f);
                    _time.transform.DOScale(1, 0.1f).onComplete = () =>
                    {
                        _time.DOFade(0f, 1f);
                        _time.transform.DOScale(2, 1f).onComplete = () =>
                        {
                            _time.gameObject.SetActive(false);
                            // Both continue messages are always sent together; each listener
                            // decides whether it applies.
                            MessageCenter.DispatchMessage("PillWatchVideoContinue");
                            MessageCenter.DispatchMessage("MiniCarContinue");
                        };
                    };
                };
            };
        };
    }

    /// <summary>
    /// Same exit path as the no button wired in Start.
    /// </summary>
    public void FailVideo()
    {
        Time.timeScale = 1f;
        _continueUI.SetActive(false);
        MessageCenter.DispatchMessage("PillWatchVideoExit");
        MessageCenter.DispatchMessage("MiniCarExit");
    }

    private void Start()
    {
        Debug.Log(2222);
        using AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        _activity = jc.GetStatic<AndroidJavaObject>("currentActivity");

        // Index 0 is the yes button.
        _continuebtn[0].onClick.AddListener(delegate ()
        {
            AfterVideo();
        });

        // Index 1 is the no button.
        _continuebtn[1].onClick.AddListener(delegate ()
        {
            Debug.Log("看广告 按否");
            Time.timeScale = 1f;
            _continueUI.SetActive(false);
            MessageCenter.DispatchMessage("PillWatchVideoExit");
            MessageCenter.DispatchMessage("MiniCarExit");
        });

        // Closes the load-fail panel and exits the same way as no.
        _showloadfailbtn.onClick.AddListener(delegate ()
        {
            Time.timeScale = 1f;
            _showloadfailUI.SetActive(false);
            MessageCenter.DispatchMessage("PillWatchVideoExit");
            MessageCenter.DispatchMessage("MiniCarExit");
        });
    }

    private int _dgindex;
    /// <summary>
    /// Child 1 of the panel is the image that fades in and slides to local y 0; the wobble starts
    /// only after that 0.5s slide.
    /// </summary>
    public void SetContinueUI(int dgindex)
    {
        _dgindex = dgindex;
        _continueUI.transform.GetChild(1).GetComponent<Image>().sprite = LanguageLocalization.GetSprite("奖励界面UI");
        _continuebtn[0].GetComponent<Image>().sprite = LanguageLocalization.GetSprite("是");
        _continuebtn[1].GetComponent<Image>().sprite = LanguageLocalization.GetSprite("否");
        _continueUI.SetActive(true);
        _continueUI.transform.GetChild(1).GetComponent<Image>().DOFade(1, 0.5f);
        _continueUI.transform.GetChild(1).DOLocalMoveY(0, 0.5f).onComplete = () =>
        {
            _continuebtn[0].GetComponent<Image>().DOFade(1, 0.5f);
            _continuebtn[1].GetComponent<Image>().DOFade(1, 0.5f);
            SetContinue();
        };
    }

    /// <summary>
    /// Rotation to -20 and a scale pulse run side by side; button 2 appears after 0.3s and is
    /// hidden at 0.6s. Then rotation to +20 runs, and the loop restarts only while the panel is
    /// active, so hiding the panel stops it.
    /// </summary>
    void SetContinue()
    {
        _continuebtn[0].transform.DOLocalRotate(new Vector3(0, 0, -20), 0.3f).onComplete = () =>
        {
            _continuebtn[2].gameObject.SetActive(true);
        };

        _continuebtn[0].transform.DOScale(1.2f, 0.3f).onComplete = () =>
        {
            _continuebtn[0].transform.DOScale(1, 0.3f).onComplete = () =>
            {
                _continuebtn[0].transform.DOLocalRotate(new Vector3(0, 0, 20), 0.3f).onComplete = () =>
                {
                    if (_continueUI.activeSelf) SetContinue();
                };
                _continuebtn[2].gameObject.SetActive(false);
            };
        };
    }
}
