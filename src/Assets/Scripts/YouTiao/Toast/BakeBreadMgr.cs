/*
 * Toaster minigame. Restart spawns bread, drops it to y = -1 over 1 s, resets the dial and starts
 * the timer on landing. Update turns the dial by Speed degrees per frame. AngleZ falls from 0, a
 * hint shows once between -90 and -135, and at -180 the bread pops on its own. BreadBtnClick can
 * pop it earlier inside the window. BreadUp launches the bread and adds BreadOnClick. Each
 * "BreadSuccess" adds a point, two points finish the stage, and otherwise a new round starts.
 */
using UnityEngine;
using DG.Tweening;

// 烤面包 场景管理器
public class BakeBreadMgr : MonoBehaviour
{
    /// <summary>
    /// Set in Awake. BreadBtnClick reaches the manager through it.
    /// </summary>
    public static BakeBreadMgr Instance;

    // 旋转角度
    [HideInInspector] public float AngleZ;
    /// <summary>
    /// Degrees per frame, so the timer depends on frame rate. At 10, 180° takes 18 frames.
    /// </summary>
    public float Speed = 10;
    public bool IsStart;

    [SerializeField] GameObject _preBrand;
    GameObject _bread;
    [SerializeField] GameObject _button;
    Rigidbody2D _breadRigi;
    bool _isShowTips = true;
    int _score;
    bool _isFinish;

    private void Awake()
    {
        Instance = this;
        MessageCenter.AddMsgListener("BreadSuccess", OnBreadSuccess);
    }

    private void OnDestroy()
    {
        MessageCenter.RemoveMsgListener("BreadSuccess", OnBreadSuccess);
    }

    void Start()
    {
        Restart();
    }

    void Update()
    {
        if (!IsStart)
            return;

        // 角度增加
        _button.transform.Rotate(Vector3.back * Speed);
        // After the reset to 360, the dial reads 0. With Speed 10, frame 1 gives z 350 and AngleZ
        // -10. Frames 10 to 13 (-100 to -130) fall in the click window, and frame 18 (-180) pops
        // the bread.
        AngleZ = _button.transform.localEulerAngles.z - 360;

        if (AngleZ < -90 && AngleZ > -135)
        {
            if(_isShowTips)
            {
                // 显示提示
                Singleton<Tips_Touch>.Instance.ShowFinger(_button.transform.position, 0);
                _isShowTips = false;
            }
        }
        else if(AngleZ <= -180)
        {

            // 响声
            Debug.Log("多士炉时间到音效");
            Singleton<AudioManager>.Instance.PlayEffect("时间到");

            // 关掉提示
            Singleton<Tips_Touch>.Instance.Close();
            // 面包弹起
            BreadUp();
            // Clearing IsStart stops Update until the next bread lands.
            IsStart = false;
        }
    }

    private void OnBreadDrop()
    {
        IsStart = true;
    }

    public void Restart()
    {
        // After two successes, no new bread is spawned.
        if (_isFinish)
            return;

        // Re-arms the hint so each round can show it once.
        _isShowTips = true;
        _bread = Instantiate(_preBrand);
        _bread.transform.DOMoveY(-1, 1).onComplete = OnBreadDrop;
        _button.transform.localEulerAngles = new Vector3(0, 0, 360);
    }

    // 面包弹起
    public void BreadUp()
    {
        // 面包弹起音效
        Debug.Log("面包飞上天音效");
        Singleton<AudioManager>.Instance.PlayEffect("飞");

        // 面包弹起
        _bread.GetComponent<Rigidbody2D>().gravityScale = 1;
        // The bread pops with an upward force of 80 under normal gravity. After 0.3 s, gravity
        // doubles and sorting order 30 draws it in front.
        _bread.GetComponent<Rigidbody2D>().AddForce(Vector2.up * 80);

        // 因为中途会设置Idle，所以要等到面包飞上去
        _bread.AddComponent<BreadOnClick>();

        SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(0.3f, () =>
        {
            _bread.GetComponent<Rigidbody2D>().gravityScale = 2;
            _bread.GetComponent<SpriteRenderer>().sortingOrder = 30;
        });

        VoiceManager.Instance.PlayVoices("点击面包");
    }

    private void OnBreadSuccess(MessageEntity msgEntity)
    {
        _score++;
        if (_score >= 2)
        {
            // _isFinish keeps any later Restart call from spawning more bread.
            _isFinish = true;
            MessageCenter.DispatchMessage("ShowGameOverEffect");
            Debug.Log("完成烤面包");
            MessageCenter.DispatchMessage("SHOW_PROGRESS", new MessageEntity("涂牛油拼三明治"));
        }
        else
        {
            Restart();
            // "FinishOne" is sent only for rounds before the last one.
            MessageCenter.DispatchMessage("FinishOne");
        }
    }
}
