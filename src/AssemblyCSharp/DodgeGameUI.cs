/*
 * Drives the dodge game's menus and round flow. Start reads saved progress to unlock level buttons
 * and wires every button. A level button calls PlayVSDB, whose versus animation ends in OnStart,
 * which builds the level through DodgeManager and plays a ready animation. That in turn ends in
 * OnStartTime, which starts the countdown and closes the doors. Update counts _time down and, on
 * reaching zero, reports victory and saves progress that LevelPrefs reads on the next load.
 * Failures come in through SetAgainUI, which either offers a video continue or shows the retry
 * panel, and SetTime resets a round before the level menu returns.
 */
using DragonBones;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class DodgeGameUI : MonoBehaviour
{
    /// <summary>
    /// _isPauseBtn blocks pause clicks while the pause panel is sliding; _isPauseUIClosed records
    /// which way the next click moves it.
    /// </summary>
    private bool _isPauseBtn = true;
    [SerializeField]
    private Button _returnBtn;
    [SerializeField]
    private Button[] _pauseBtn;
    [SerializeField]
    private GameObject _pauseUI;
    private bool _isPauseUIClosed = true;
    [SerializeField]
    private Text _timeUI;
    /// <summary>
    /// Seconds left in the round; PlayVSDB overwrites it with the level's duration and SetTime with
    /// 10.
    /// </summary>
    private float _time = 10;
    private bool _isStart;

    [SerializeField]
    private Button[] _levelbtns;
    [SerializeField]
    private UnityArmatureComponent _vsDB;
    [SerializeField]
    private UnityArmatureComponent _tipsDB;
    /// <summary>
    /// _index selects the level prefab and the level-button panel (see PlayVSDB). _dgindex is the
    /// clicked button's slot, used to save progress and to unlock the button three slots later.
    /// </summary>
    private int _index;

    [SerializeField]
    private GameObject _againUI;
    [SerializeField]
    private Button _againbtn;
    [SerializeField]
    private GameObject _nextUI;
    [SerializeField]
    private Button _nextbtn;
    [SerializeField]
    private ParticleSystem[] _texiao;
    private int _dgindex;
    /// <summary>
    /// When true, the first failure offers a video continue; when false, _continueCount jumps by 2
    /// so the retry panel shows at once.
    /// </summary>
    [SerializeField]
    private bool _watchVideoContinue;
    private int _continueCount;

    private int _levelindex;

    public void UmengStartLevel(int level)
    {
        // Only remembers the level number for the end-of-level log and writes to the console.
        _levelindex = level;
        Debug.Log("Level_DodgeGame_" + level);
    }

    public void UmengEndLevel(int level)
    {
        Debug.Log("Level_DodgeGame_" + level);
    }

    private void LevelPrefs()
    {
        // Saved values mark unlocked buttons: DodgeGameindex holds 1 or 2 (slots 3 and 6),
        // DodgeGameindex1 holds 4 or 7, and DodgeGameindex2 holds 5 or 8. Example: DodgeGameindex1
        // = 7 unlocks slots 4 and 7. Each unlocked button also has its first child hidden.
        int level = PlayerPrefs.GetInt("DodgeGameindex");
        int level1 = PlayerPrefs.GetInt("DodgeGameindex1");
        int level2 = PlayerPrefs.GetInt("DodgeGameindex2");

        Debug.Log(level);
        for (int i = 1; i <= level; i++)
        {
            _levelbtns[i * 3].interactable = true;
            _levelbtns[i * 3].transform.GetChild(0).gameObject.SetActive(false);
        }
        for (int i = 4; i <= level1; i += 3)
        {
            _levelbtns[i].interactable = true;
            _levelbtns[i].transform.GetChild(0).gameObject.SetActive(false);
        }
        for (int i = 5; i <= level2; i += 3)
        {
            _levelbtns[i].interactable = true;
            _levelbtns[i].transform.GetChild(0).gameObject.SetActive(false);
        }
    }



    private void Start()
    {
        #region 启动时的监听
        LevelPrefs();
        _returnBtn.onClick.AddListener(()=> {
            UmengEndLevel(_levelindex);

            Singleton<AudioManager>.Instance.PlayEffect("openChest");
            // Time.timeScale is global and survives scene loads, so it is reset before leaving in
            // case the game was paused.
            Time.timeScale = 1;
            Debug.Log("点击返回");
            SingletonNormal<SceneMgr>.Instance.LoadNextScene("游戏入口");
        });
        _pauseBtn[0].onClick.AddListener(()=> {
            Debug.Log("点击暂停");
            Singleton<AudioManager>.Instance.PlayEffect("openChest");
            
                // The pause tweens run on scaled time. So opening sets timeScale to 0 only after
                // the slide finishes, and closing restores it to 1 before sliding back.
                if (_isPauseBtn)
                {
                    _isPauseBtn = false;
                    if (_isPauseUIClosed)
                    {
                        _pauseBtn[1].transform.parent.GetChild(0).gameObject.SetActive(true);
                        _pauseUI.transform.parent.gameObject.SetActive(true);
                        _isPauseUIClosed = !_isPauseUIClosed;
                        _pauseUI.transform.DOLocalMoveY(255, 0.1f);
                        _pauseBtn[1].transform.DOLocalMoveX(133, 0.1f).SetEase(Ease.OutQuad);
                        _pauseBtn[2].transform.DOLocalMoveX(-133, 0.1f).SetEase(Ease.OutQuad).onComplete = () => {
                            _isPauseBtn = true;
                            Time.timeScale = 0;
                        };

                    }
                    else
                    {
                        _pauseBtn[1].transform.parent.GetChild(0).gameObject.SetActive(false);
                        _isPauseBtn = false;
                        _isPauseUIClosed = !_isPauseUIClosed;
                        Time.timeScale = 1;
                        _pauseUI.transform.DOLocalMoveY(800, 0.2f);
                        _pauseBtn[1].transform.DOLocalMoveX(1376, 0.2f).SetEase(Ease.InQuad);
                        _pauseBtn[2].transform.DOLocalMoveX(-1420, 0.2f).SetEase(Ease.InQuad).onComplete = () => {
                            _isPauseBtn = true;
                            _pauseUI.transform.parent.gameObject.SetActive(false);
                        };
                    }
                }
            
        });
        _pauseBtn[1].onClick.AddListener(()=> {
          
            UmengEndLevel(_levelindex);
            Singleton<AudioManager>.Instance.PlayEffect("openChest");
            _pauseBtn[1].transform.parent.GetChild(0).gameObject.SetActive(false);
            Debug.Log("点击重来");
            Time.timeScale = 1;
            // Reloading the DodgeGame scene restarts it; timeScale is set to 1 first because a
            // paused game would otherwise stay frozen.
            SceneManager.LoadScene("DodgeGame");
            _pauseUI.transform.DOLocalMoveY(800, 0.2f);
            _pauseBtn[1].transform.DOLocalMoveX(1376, 0.2f).SetEase(Ease.InQuad);
            _pauseBtn[2].transform.DOLocalMoveX(-1420, 0.2f).SetEase(Ease.InQuad);
        
        });
        _againbtn.onClick.AddListener(()=> {
            UmengEndLevel(_levelindex);
            Time.timeScale = 1;
            _pauseBtn[0].interactable = true;
            // The retry panel slides out first. Only once that finishes is the round reset with
            // SetTime and the pause button moved off to -881, and the scene reloads after that
            // second slide.
            _againUI.transform.GetChild(2).transform.DOLocalMoveY(660, 0.5f);
            _againbtn.transform.DOLocalMoveY(-785, 0.5f).SetEase(Ease.OutQuad).onComplete = () => {
                SetTime(10);
                _againUI.SetActive(false);
                _pauseBtn[0].transform.DOLocalMoveX(-881, 0.5f).onComplete = () => {
                    SceneManager.LoadScene("DodgeGame");
                };
                Singleton<AudioManager>.Instance.StopAllEffectAndVoice();
            };
        });
        _nextbtn.onClick.AddListener(()=>
        {
            UmengEndLevel(_levelindex);
            Time.timeScale = 1;
            _pauseBtn[0].interactable = true;
            _nextUI.transform.GetChild(2).DOLocalMoveY(650, 0.5f);
            _nextbtn.transform.DOLocalMoveY(-720, 0.5f).SetEase(Ease.OutQuad).onComplete = () => {
                SetTime(10);
                _nextUI.SetActive(false);

                _pauseBtn[0].transform.DOLocalMoveX(-881, 0.5f);
                Singleton<AudioManager>.Instance.StopAllEffectAndVoice();
                // Unlocks the button three slots after the one just cleared, matching what Update
                // saved. Slots up to 5 get effect 0 and later ones effect 1; for example, clearing
                // slot 2 unlocks slot 5 with effect 0.
                _levelbtns[_dgindex + 3].interactable = true;
                _levelbtns[_dgindex + 3].transform.GetChild(0).gameObject.SetActive(false);
                if ((_dgindex + 3) <= 5)
                {
                    Singleton<AudioManager>.Instance.PlayEffect("razar");
                    ParticleSystem effect = Instantiate(_texiao[0]);
                    effect.transform.position = _levelbtns[_dgindex + 3].transform.position;
                }
                else
                {
                    Singleton<AudioManager>.Instance.PlayEffect("razar");
                    ParticleSystem effect = Instantiate(_texiao[1]);
                    effect.transform.position = _levelbtns[_dgindex + 3].transform.position;
                }
                
                
            };
        });

        #endregion

        #region 第一关监听
        _levelbtns[0].onClick.AddListener(()=> {
            PlayVSDB(1,10,0);
            UmengStartLevel(1);
        });
        _levelbtns[1].onClick.AddListener(()=> {
            PlayVSDB(2, 10, 1);
            UmengStartLevel(2);
        });
        _levelbtns[2].onClick.AddListener(()=> {
            PlayVSDB(3, 10, 2);
            UmengStartLevel(3);
        });
        #endregion

        #region 第二关监听
        _levelbtns[3].onClick.AddListener(()=> {
            PlayVSDB(1, 20, 3);
            UmengStartLevel(4);
        });
        _levelbtns[4].onClick.AddListener(()=> {
            PlayVSDB(2, 20, 4);
            UmengStartLevel(5);
        });
        _levelbtns[5].onClick.AddListener(()=> {
            PlayVSDB(3, 20, 5);
            UmengStartLevel(6);
        });
        #endregion

        #region 第三关监听
        // Buttons 6 to 8 pass animation codes 7, 8 and 3, with rounds of 30, 35 and 40 seconds,
        // and _dgindex values 3, 4 and 5.
        _levelbtns[6].onClick.AddListener(()=> {
            PlayVSDB(7, 30 ,3);
            UmengStartLevel(7);
        });
        _levelbtns[7].onClick.AddListener(()=> {
            PlayVSDB(8, 35, 4);
            UmengStartLevel(8);
        });
        _levelbtns[8].onClick.AddListener(()=> {
            PlayVSDB(3, 40, 5);
            UmengStartLevel(9);
        });
        #endregion

    }

    public void SetStart(bool isStart)
    {
        _isStart = isStart;
    }
    /// <summary>
    /// Each call adds 1 to _continueCount when video continues are on, else 2. A total of exactly 1
    /// opens the continue panel for the current level; any other total shows the retry panel.
    /// Example: with continues on, the first call gives 1 (continue offer) and the second gives 2
    /// (retry).
    /// </summary>
    public void SetAgainUI()
    {
        if (_watchVideoContinue)
        {
            _continueCount++;
        }
        else
        {
            _continueCount += 2;
        }
        
        if (_continueCount == 1)
        {
            _isStart = false;
            WatchVideoContinue.Instance.SetContinueUI(_index);
            
        }
        else
        {
            _againUI.SetActive(true);
            _isStart = false;
            
                _againUI.transform.GetChild(2).transform.DOLocalMoveY(160, 0.5f);
                _againbtn.transform.DOLocalMoveY(-85, 0.5f).SetEase(Ease.OutQuad);
            
        }
        
    }


    private int levelhp;

    bool _canTakeHit = true;
    public void SetAgainUI(int hp)
    {
        // _canTakeHit ignores further hits until a one-second delay re-enables it.
        if (_canTakeHit)
        {
            _canTakeHit = false;
            if (_watchVideoContinue)
            {
                _continueCount++;
            }
            else
            {
                _continueCount += 2;
            }

            if (_continueCount == 1)
            {
                _isStart = false;
                WatchVideoContinue.Instance.SetContinueUI(_index);
                // Once the continue panel is open, the level is destroyed a second later.
                SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(1, () => {
                    DodgeManager.Instance.DesLevel();
                    _canTakeHit = true;
                });

            }
            else
            {
                // levelhp starts at 2 via SetHp, so two hits in this branch end the run.
                levelhp--;
                DodgeManager.Instance.SetPlayerContinue().ReduceHp();
                SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(1, () => {

                    _canTakeHit = true;
                });
                if (levelhp <= 0)
                {
                    // Time runs at 1 while the retry panel slides in and is frozen only after the
                    // slide completes.
                    Time.timeScale = 1;
                    _pauseBtn[0].interactable = false;
                    _againUI.SetActive(true);
                    _isStart = false;

                    _againUI.transform.GetChild(2).transform.DOLocalMoveY(160, 0.5f);
                    _againbtn.transform.DOLocalMoveY(-85, 0.5f).SetEase(Ease.OutQuad).onComplete = () => {
                        Time.timeScale = 0;
                    };
                    
                }
                
            }
        }
       
    }
    public void SetHp()
    {
        levelhp = 2;
    }

    public void SetNextUI()
    {
        Debug.Log("胜利");
        _nextUI.SetActive(true);
        _nextUI.transform.GetChild(2).DOLocalMoveY(150, 0.5f);
        _nextbtn.transform.DOLocalMoveY(-120, 0.5f).SetEase(Ease.OutQuad);
    }

    private void SetTime(int time)
    {
        // Hides the timer, stops the countdown and sets the next duration. ClearLevel then opens
        // the doors and destroys the level, and the level-button panel is shown again.
        _timeUI.transform.parent.gameObject.SetActive(false);
        _isStart = false;
        _time = time;
        DodgeManager.Instance.ClearLevel();

       
        _levelbtns[_index].transform.parent.gameObject.SetActive(true);
    }

    

    private void PlayVSDB(int index,int time, int Dgindex)
    {
        // Starting a level clears the continue count, so every new round gets a fresh continue
        // offer.
        _continueCount = 0;
        Singleton<AudioManager>.Instance.PlayEffect("openChest");
        _dgindex = Dgindex;
        _time = time;
        _vsDB.gameObject.SetActive(true);
        // The panel is hidden using the previous _index, before the switch below replaces it.
        _levelbtns[_index].transform.parent.gameObject.SetActive(false);
        // Animation code maps to _index: 1 to 0, 2 to 1, 3 to 2, 7 to 3, 8 to 8. Any other code
        // plays nothing and registers no listener, so the round never starts.
        switch (index)
        {
            case 1:
                _vsDB.animation.Play("NinjiaVsCatRobot", 1);
                _index = 0;
                _vsDB.AddDBEventListener(DragonBones.EventObject.COMPLETE, OnStart);
                break;
            case 2:
                _vsDB.animation.Play("NinJiaVsBomb", 1);
                _index = 1;
                _vsDB.AddDBEventListener(DragonBones.EventObject.COMPLETE, OnStart);
                break;
            case 3:
               
                _vsDB.animation.Play("NinjiaVsTarget", 1);
                _index = 2;
                _vsDB.AddDBEventListener(DragonBones.EventObject.COMPLETE, OnStart);
                break;
            case 7:
                _vsDB.animation.Play("NinjiaVsCatRobot", 1);
                _index = 3;
                _vsDB.AddDBEventListener(DragonBones.EventObject.COMPLETE, OnStart);
                break;
            case 8:
                _vsDB.animation.Play("NinJiaVsBomb", 1);
                _index = 8;
                _vsDB.AddDBEventListener(DragonBones.EventObject.COMPLETE, OnStart);
                break;
            default:
                break;
        }
    }
    private void OnStart(string type, DragonBones.EventObject eventObject)
    {

        // The listener is removed first so the versus animation's completion starts the level only
        // once, even though PlayVSDB registers it again each round.
        _vsDB.RemoveDBEventListener(EventObject.COMPLETE, OnStart);
        DodgeManager.Instance.CreateLevels(_index);
        _vsDB.gameObject.SetActive(false);
        _tipsDB.gameObject.SetActive(true);
        _tipsDB.animation.Play("ReadyGo2",1);
        _tipsDB.AddDBEventListener(DragonBones.EventObject.COMPLETE, OnStartTime);
    }

    private void OnStartTime(string type, DragonBones.EventObject eventObject)
    {
        _tipsDB.RemoveDBEventListener(EventObject.COMPLETE, OnStartTime);

        Singleton<AudioManager>.Instance.PlayEffect("ready");
        // A quick zoom to orthographic size 4.5 and back to 5 gives a short pulse as the round
        // begins.
        Camera.main.DOOrthoSize(4.5f, 0.1f).onComplete = () =>
        {
            Camera.main.DOOrthoSize(5, 0.1f);
        };
        _tipsDB.gameObject.SetActive(false);
        _timeUI.transform.parent.gameObject.SetActive(true);
        _isStart = true;
        DodgeManager.Instance.MoveDoor();
        _pauseBtn[0].transform.DOLocalMoveX(-483, 0.5f);
    }
    

    private void Update()
    {
        // A zero frame delta, as while timeScale is 0, leaves the countdown untouched.
        if (Time.deltaTime != 0 && _isStart)
        {
            _time -= Time.deltaTime;
            // {0:F} prints two decimals, such as 9.53.
            _timeUI.text = string.Format("{0:F}",_time);
            if (_time <= 0)
            {
                
                DodgeManager.Instance.VictoryManager();
                _isStart = false;
                _timeUI.text = "0.0";
                Debug.Log("时间到了");
                _pauseBtn[0].interactable = false;
                
                // Saves progress for the button just cleared. Buttons 0 to 2 store the value for
                // slots 3 to 5 unless the higher value is already saved, and buttons 3 to 5 store
                // slots 6 to 8. Example: clearing slot 1 sets DodgeGameindex1 to 4 unless it
                // already holds 7.
                switch (_dgindex)
                {
                    case 0:
                        if (PlayerPrefs.GetInt("DodgeGameindex") != 2)
                        {
                            PlayerPrefs.SetInt("DodgeGameindex", 1);
                        }
                        
                        break;
                    case 3:
                        PlayerPrefs.SetInt("DodgeGameindex", 2);
                        break;
                    case 1:
                        if (PlayerPrefs.GetInt("DodgeGameindex1") != 7)
                        {
                            PlayerPrefs.SetInt("DodgeGameindex1", 4);
                        }
                        
                        break;
                    case 4:
                        PlayerPrefs.SetInt("DodgeGameindex1", 7);
                        break;
                    case 2:
                        if (PlayerPrefs.GetInt("DodgeGameindex2") != 8)
                        {
                            PlayerPrefs.SetInt("DodgeGameindex2", 5);
                        }
                        
                        break;
                    case 5:
                        PlayerPrefs.SetInt("DodgeGameindex2", 8);
                        break;
                    default:
                        break;
                }
            }
        }
    }
}
