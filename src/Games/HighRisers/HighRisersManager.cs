/*
 * Coordinates the climbing game. It finds the background, UI and player by object name at start
 * and forwards calls between them. A static Instance set in Awake lets other scripts reach it.
 * NextLevel sets up a level's backdrop, height limit, faults and player speed. SetReturn chooses
 * between a continue offer and the fail screen, and SetNext shows the success screen once.
 */
using DG.Tweening;
using UnityEngine;

public class HighRisersManager : MonoBehaviour
{
    public static HighRisersManager Instance;

    private HighRisersBG _bg;

    private HighRisersUI _ui;

    private HighRisersPlayer _player;

    /// <summary>
    /// When true, a failure adds one to _continueCount, otherwise two, and only a count of exactly
    /// 1 offers a continue.
    /// </summary>
    public bool _watchVideoContinue;

    private int _continueCount;

    [SerializeField]
    private GameObject[] _bj;

    [SerializeField]
    private Sprite[] _bgSprites;

    private int _levelindex;

    private bool _isnextUI = true;

    /// <summary>
    /// Level height; the end piece and the player limit are placed at 1.5 times this value, so 50
    /// gives 75.
    /// </summary>
    private int _maxhigh = 50;




    private void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        Screen.orientation = ScreenOrientation.Portrait;
        _bg = GameObject.Find("BG").GetComponent<HighRisersBG>();
        _ui = GameObject.Find("Canvas").GetComponent<HighRisersUI>();
        _player = GameObject.Find("Player").GetComponent<HighRisersPlayer>();
        Time.timeScale = 1;

    }

    public void SetReturn()
    {
        // Example: with the flag set, the first failure makes the count 1 and shows the continue
        // UI, and the second makes it 2 and shows the fail screen. Without the flag, the first
        // failure already reaches 2.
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
            WatchVideoContinue.Instance.SetContinueUI(0);
        }
        else
        {
            Singleton<AudioManager>.Instance.PlayEffect("失败界面");
            _ui.SetReturnUI();
        }

    }

    public void Continue()
    {
        _player.Continue();
    }

    public void Delivery(Vector3 playerpos, int safety)
    {
        _bg.Delivery(playerpos,safety);
    }

    public void AddBGLength(float playerY)
    {
        _bg.AddLength(true,playerY);
    }

    public void SetHighText(float high)
    {
        _ui.SetHighTextUI(high);
    }

    public void SetNext()
    {
        // The flag is never reset here, so the success screen and sound appear once per scene
        // load.
        if (_isnextUI)
        {
            _isnextUI = false;
            _ui.SetNextUI();
            Singleton<AudioManager>.Instance.PlayEffect("成功界面");
        }
    }

    /// <summary>
    /// index picks the backdrop sprite and a pair of _bj objects. Level 0 leaves faults off, while
    /// levels 1 and 2 turn them on and pass 9 and 7 to SetDrop, with speeds 6 and 7. Other indexes
    /// only set the sprite.
    /// </summary>
    public void NextLevel(int index)
    {
        PromptingHand1.Instance.OnTipsPlay();
        _levelindex = index;
      _bj[0].GetComponent<SpriteRenderer>().sprite = _bgSprites[index];
      switch (index)
      {
          case 0:
              _bj[1].SetActive(true);
              _bj[2].SetActive(true);
              _maxhigh = 50;
              _bg.SetEnd(_maxhigh* 1.5f);
              _player.SetDrop(false,0,_maxhigh * 1.5f);
              _player.SetPlayerSpeed(5);
              break;
          case 1:
              _bj[3].SetActive(true);
              _bj[4].SetActive(true);
              _maxhigh = 100;
              _bg.SetEnd(_maxhigh * 1.5f);
              _bg.SetFault(true);
              _player.SetDrop(true,9,_maxhigh * 1.5f);
              _player.SetPlayerSpeed(6);
              break;
          case 2:
              _bj[5].SetActive(true);
              _bj[6].SetActive(true);
              _maxhigh = 150;
              _bg.SetEnd(_maxhigh * 1.5f);
              _bg.SetFault(true);
              _player.SetDrop(true,7,_maxhigh * 1.5f);
              _player.SetPlayerSpeed(7);
              break;
          default:
              break;
      } 
    }


    // Update is called once per frame
    void Update()
    {
        
    }
}
