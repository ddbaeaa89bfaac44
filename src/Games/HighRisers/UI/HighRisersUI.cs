/*
 * Drives the HighRisers level-select screen and the end-of-level panels. Start reads the
 * unlocked-level count from PlayerPrefs, sets up the DragonBones armature on each unlocked button,
 * and wires the buttons. Clicking a level plays that button's Unlock animation, and when it
 * completes, Unlock starts the level through HighRisersManager. The static flags keep their values
 * across reloads of this scene, so the unlock animation and each tutorial play only while flagged.
 * The public methods update the height counter, slide in the next or return panel, and shake the
 * level panel on a wrong click.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using DragonBones;
using DG.Tweening;

public class HighRisersUI : MonoBehaviour
{
    [SerializeField] private Text _hightext;
    [SerializeField] private Button _nextUIbtn;
    [SerializeField] private Button[] _returnbtn;
    [SerializeField] private Button _againBtn;
    [SerializeField] private Button[] _levelbtns;

    [SerializeField] private GameObject _pauseUI;
    [SerializeField] private HighRisersTips _tips;
    /// <summary>
    /// Level number written to PlayerPrefs when the next button is clicked: level 1 sets 2 and
    /// level 2 sets 3.
    /// </summary>
    int _levelindex;
    /// <summary>
    /// Target height for the chosen level (50, 100 or 150). It is shown as the "/max" text and used
    /// by Unlock to pick the level index.
    /// </summary>
    int _maxHigh;

    /// <summary>
    /// Holds the armature of the last unlocked button visited in Start; SetButton removes OnIdle
    /// from it.
    /// </summary>
    DragonBones.UnityArmatureComponent _levelDB;
    [SerializeField] private GameObject _nextUI;
    [SerializeField] private GameObject _returnUI;

    /// <summary>
    /// These are static, so they survive scene reloads within a run. Tips1 and Tips2 let each
    /// tutorial open once per run. Unlocking marks that the highest unlocked button should play its
    /// unlock animation on the next load.
    /// </summary>
    public static bool Tips1 = true;
    public static bool Tips2 = true;
    public static bool Unlocking = true;

    void Start()
    {
        // A missing key reads as 0, so a first run starts with level 1 unlocked.
        if (PlayerPrefs.GetInt("HighRisersLevel") == 0)
        {
            PlayerPrefs.SetInt("HighRisersLevel", 1);
        }
        for (int i = 0; i < PlayerPrefs.GetInt("HighRisersLevel"); i++)
        {
            _levelDB = _levelbtns[i].transform.GetComponentInChildren<DragonBones.UnityArmatureComponent>();
            Debug.Log(_levelDB);
            _levelDB.AddDBEventListener("complete", OnIdle);
            // Only the highest unlocked button plays Unlock, and only once; it stays locked until
            // that animation's complete event reaches OnIdle. For example, with a stored level of
            // 2 and Unlocking set, button 0 goes straight to Idle and button 1 plays Unlock.
            if (Unlocking && i == PlayerPrefs.GetInt("HighRisersLevel") - 1)
            {
                Unlocking = false;
                Singleton<AudioManager>.Instance.PlayEffect("解锁", false);
                _levelDB.animation.Play("Unlock", 1);
            }
            else
            {
                _levelbtns[i].interactable = true;
                _levelbtns[i].transform.Find("锁").gameObject.SetActive(false);
                _levelDB.animation.Play("Idle", 1);
            }
        }

        _againBtn.onClick.AddListener(() =>
        {
            Singleton<AudioManager>.Instance.PlayEffect("点击", false);
            SceneManager.LoadSceneAsync("HighRisers");
        });

        _nextUIbtn.onClick.AddListener(() =>
        {
            // The stored level only ever rises, so replaying an earlier level never relocks later
            // ones. Setting Unlocking makes the reloaded scene animate the newly opened button.
            if (PlayerPrefs.GetInt("HighRisersLevel") < _levelindex)
            {
                PlayerPrefs.SetInt("HighRisersLevel", _levelindex);
                Unlocking = true;
            }
            Singleton<AudioManager>.Instance.PlayEffect("点击", false);
            SceneManager.LoadSceneAsync("HighRisers");
        });

        _levelbtns[0].onClick.AddListener(() =>
        {
            // Disabling the button stops repeat clicks while its unlock animation runs.
            _levelbtns[0].interactable = false;
            _maxHigh = 50;
            Singleton<AudioManager>.Instance.PlayEffect("点击", false);
            Singleton<AudioManager>.Instance.PlayBGM("宇宙");

            Time.timeScale = 1;
            SetButton(0);

            _levelindex = 2;

            // The first play of level 1 in a run opens tip sequence 1 one second later.
            if (Tips1)
            {
                Tips1 = false;
                SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(1, () =>
                {
                    _tips.SetTips(1);
                });
            }
        });

        _levelbtns[1].onClick.AddListener(() =>
        {
            _levelbtns[1].interactable = false;
            // The first play of level 2 in a run opens tip sequence 4 one second later.
            if (Tips2)
            {
                Tips2 = false;
                SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(1, () =>
                {
                    _tips.SetTips(4);
                });
            }
            Singleton<AudioManager>.Instance.PlayEffect("点击", false);
            Singleton<AudioManager>.Instance.PlayBGM("水里背景");

            _maxHigh = 100;
            Time.timeScale = 1;
            SetButton(1);
            _levelindex = 3;
        });
        _levelbtns[2].onClick.AddListener(() =>
        {
            _levelbtns[2].interactable = false;
            _maxHigh = 150;
            Singleton<AudioManager>.Instance.PlayEffect("点击", false);
            Singleton<AudioManager>.Instance.PlayBGM("森林背景");
            Time.timeScale = 1;
            SetButton(2);
        });

        _returnbtn[0].onClick.AddListener(OnReturnbtn);
        _returnbtn[1].onClick.AddListener(OnReturnbtn);
    }

    void OnReturnbtn()
    {
        SingletonNormal<SceneMgr>.Instance.LoadNextScene("游戏入口");
    }

    /// <summary>
    /// Moves the chosen armature from OnIdle to Unlock. It plays Unlock once, and on completion
    /// Unlock starts the level. Removing OnIdle first keeps that completion from re-running the
    /// lock animations.
    /// </summary>
    void SetButton(int levelindex)
    {
        _levelDB.RemoveDBEventListener("complete", OnIdle);
        var levelDB = _levelbtns[levelindex].transform.GetComponentInChildren<DragonBones.UnityArmatureComponent>();
        levelDB.RemoveDBEventListener("complete", OnIdle);
        levelDB.animation.Play("Unlock", 1);
        levelDB.AddDBEventListener("complete", Unlock);
    }

    void Unlock(string type, EventObject eventObject)
    {
        // Maps the target height to a level index: 50 gives 0, 100 gives 1 and 150 gives 2.
        HighRisersManager.Instance.NextLevel(_maxHigh / 50 - 1);
        _levelbtns[0].transform.parent.gameObject.SetActive(false);
    }

    /// <summary>
    /// Runs whenever a listened armature finishes an animation and unlocks every button up to the
    /// stored level. Calls for buttons that are already unlocked simply repeat the tween and the
    /// animation.
    /// </summary>
    void OnIdle(string type, EventObject eventObject)
    {
        int levelIndex = PlayerPrefs.GetInt("HighRisersLevel");
        if (levelIndex >= 1)
        {
            UnlockLevel(0, -1500);
        }
        if (levelIndex >= 2)
        {
            UnlockLevel(1, -1000);
        }
        if (levelIndex >= 3)
        {
            UnlockLevel(2, -1000);
        }
    }

    /// <summary>
    /// Enables the button, slides its lock icon by moveY over 0.5 seconds and then hides it, and
    /// plays Idle with playTimes 0, which DragonBones treats as endless looping.
    /// </summary>
    void UnlockLevel(int index, int moveY)
    {
        _levelbtns[index].interactable = true;
        Transform lockIcon = _levelbtns[index].transform.Find("锁");
        lockIcon.DOLocalMoveY(moveY, 0.5f).onComplete = () =>
         {
             lockIcon.gameObject.SetActive(false);
         };
        _levelbtns[index].transform.GetComponentInChildren<DragonBones.UnityArmatureComponent>().animation.Play("Idle", 0);
    }

    public void SetHighTextUI(float high)
    {
        // Rounds up, so a height of 37.2 shows as "38". The child text shows the target, for
        // example "/50".
        _hightext.text = Mathf.CeilToInt(high).ToString();
        _hightext.transform.GetChild(0).GetComponent<Text>().text = "/" + _maxHigh.ToString();
    }

    /// <summary>
    /// Hides the pause UI and opens the next panel. The background slides to x 0, then the button
    /// group slides in and drops to y -240 with an overshoot, then the next and return buttons
    /// spread to x 200 and -200. Each step waits for the previous tween's onComplete.
    /// </summary>
    public void SetNextUI()
    {
        _pauseUI.SetActive(false);
        _pauseUI.GetComponent<HighRisersPause>().SetTimeScaleBool(false);

        GameObject UI = _nextUI.transform.parent.gameObject;
        UI.SetActive(true);
        _nextUI.transform.DOLocalMoveX(0, 0.2f);
        _nextUIbtn.transform.parent.DOLocalMoveX(0, 0.5f).onComplete = () =>
         {
             _nextUIbtn.transform.parent.DOLocalMoveY(-240, 0.5f).SetEase(Ease.OutBack).onComplete = () =>
             {
                 _nextUIbtn.transform.DOLocalMoveX(200, 0.2f);
                 _returnbtn[0].transform.DOLocalMoveX(-200, 0.2f);
             };
         };
    }

    /// <summary>
    /// Runs the same sequence for the return panel, spreading the again button and the second
    /// return button.
    /// </summary>
    public void SetReturnUI()
    {
        _pauseUI.SetActive(false);
        _pauseUI.GetComponent<HighRisersPause>().SetTimeScaleBool(false);
        GameObject UI = _returnUI.transform.parent.gameObject;
        UI.SetActive(true);
        _returnUI.transform.DOLocalMoveX(0, 0.2f);
        _returnbtn[1].transform.parent.DOLocalMoveX(0, 0.5f).onComplete = () =>
        {
            _returnbtn[1].transform.parent.DOLocalMoveY(-240, 0.5f).SetEase(Ease.OutBack).onComplete = () =>
             {
                 _againBtn.transform.DOLocalMoveX(200, 0.2f);
                 _returnbtn[1].transform.DOLocalMoveX(-200, 0.2f).onComplete = () =>
                 {

                 };
             };
        };

    }

    public void ClickError()
    {
        // Shakes the level panel briefly around z, then resets its rotation so the shake leaves no
        // tilt.
        _levelbtns[0].transform.parent.DOPunchRotation(new Vector3(0, 0, 1), 0.1f, 10, 1).onComplete = () =>
        {
            _levelbtns[0].transform.parent.rotation = Quaternion.Euler(Vector3.zero);
        };
        Singleton<AudioManager>.Instance.PlayEffect("点击错误", false);
    }

    void Update()
    {

    }
}
