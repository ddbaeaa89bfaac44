/*
 * Runs the route level: an intro animation and voice, then five steps. In each step the column
 * walks to a stop point, the player clicks a path collider, and the column walks on to the end
 * point. FinishOneStep messages from the last role drive progress. StopPoint unlocks clicks and
 * shows tips; EndPoint fades the mask and sets up the next step, or after the fifth asks for the
 * game-over animation.
 */
using UnityEngine;
using DG.Tweening;

public class RoleMoveMgr : MonoBehaviour {

    /// <summary>
    /// Must hold a RoleContainerMgr, which receives all movement requests.
    /// </summary>
    [SerializeField]
    private GameObject _roleContainer;
    /// <summary>
    /// One scene object per step, and _stepArr[_stepIndex] is the one switched on. Index 4 is
    /// activated, so at least five entries are needed.
    /// </summary>
    [SerializeField]
    private GameObject[] _stepArr;
    [SerializeField]
    private GameObject _mask;
    [SerializeField]
    private GameObject _startAnim;

    /// <summary>
    /// Counts EndPoint arrivals. Step 0 is the one begun by StartLevel.
    /// </summary>
    private int _stepIndex = 0;

    private DragonBones.UnityArmatureComponent _roleBone;
    private RoleContainerMgr _containerMgr;

    /// <summary>
    /// Chosen per step, so that the StopPoint arrival brings in the AddRole character before the
    /// tips appear.
    /// </summary>
    private bool _isAddRole;
    /// <summary>
    /// Starts true, so clicks are ignored during the intro and the first walk. It is cleared when
    /// tips are shown and set again by a right choice or a step change.
    /// </summary>
    private bool _isFreezing = true;
    // Use this for initialization
    private void Awake()
    {
        MessageCenter.AddMsgListener("FinishOneStep", OnFinishOneStep);
    }

    private void OnDestroy()
    {
        MessageCenter.RemoveMsgListener("FinishOneStep", OnFinishOneStep);
    }

    private void Start()
    {
        PlayStartAnim();
    }

    private void PlayStartAnim()
    {
        _startAnim.GetComponentInChildren<DragonBones.UnityArmatureComponent>().animation.Play("Step");
        VoiceManager.Instance.PlayVoices(new string[] { "我们这里发生火警了，需要你们的帮忙", "请先帮忙疏散人群，我们马上到" });
        // Waits seven seconds for the intro before hiding it. The follow-up voice in StartLevel is
        // also timed at seven seconds, matching the walk time passed to RolesMovePoint.
        SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(7, () =>
        {
            _startAnim.SetActive(false);
            StartLevel();
        });
    }

    private void StartLevel()
    {
        _containerMgr = _roleContainer.GetComponent<RoleContainerMgr>();
        _containerMgr.Init(true);
        _containerMgr.RolesMovePoint("StopPoint", 7);

        SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(7, () =>
        {
            VoiceManager.Instance.PlayVoices("不用害怕让我带你找到出口吧");
        });
    }

    // Update is called once per frame
    void Update () {
		if(Input.GetMouseButtonDown(0))
        {
            if (_isFreezing) return;
            // Takes the 2D collider under the click and hides it, right or wrong, so the same path
            // cannot be picked twice. RightPoint sends the column to EndPoint in 4 seconds and
            // freezes input. Anything else broadcasts SelectWrong with the clicked object, which
            // RoleContainerMgr and SelectTips handle.
            Vector2 clickPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            Collider2D col = Physics2D.OverlapPoint(clickPos);
            if (col == null) return;
            col.gameObject.SetActive(false);
            if (col.gameObject.tag == "RightPoint")
            {             
                _roleContainer.GetComponent<RoleContainerMgr>().RolesMovePoint("EndPoint", 4);
                _isFreezing = true;
                MessageCenter.DispatchMessage("CloseTips", null);
                Singleton<AudioManager>.Instance.PlayEffect("Right");
            }
            else
            {
                MessageCenter.DispatchMessage("SelectWrong", new MessageEntity(null, new object[] { col.gameObject }));
                VoiceManager.Instance.PlayVoices("出口不在这边哦");
                Singleton<AudioManager>.Instance.PlayEffect("选择错误");
            }
               
        }
	}

    private void OnFinishOneStep(MessageEntity me)
    {
        if(me.Key == "StopPoint")
        {
            if(_isAddRole)
            {
                // The added role walks in first, and tips and input wait 4 seconds for it.
                _roleContainer.GetComponent<RoleContainerMgr>().AddRole(GameObject.Find("AddRole"));
                SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(4, () => 
                {
                    UnityEngine.Debug.Log("提示选择路线");
                    MessageCenter.DispatchMessage("ShowTips", null);
                    _isFreezing = false;
                });
            }
            else
            {
                UnityEngine.Debug.Log("提示选择路线");
                MessageCenter.DispatchMessage("ShowTips", null);
                _isFreezing = false;
            }
            
        }
        else
        {
            // An EndPoint arrival moves the count on. After the fifth, _stepIndex is 5 and the
            // level ends without another mask fade.
            _stepIndex++;
            if(_stepIndex >= 5)
            {
                UnityEngine.Debug.Log("完成迷宫关卡");
                SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(2, () =>
                {
                    MessageCenter.DispatchMessage("PLAY_GAMEOVER_ANIM", null);
                });           
                return;
            }
            // The step swap and column reset happen while the mask is fully opaque. Steps 1 and 2
            // use Init(false) and steps 3 and 4 use Init(true). Steps 1 and 3 add a role at the
            // stop point, and step 4 walks in 5 seconds instead of 7.
            MaskFade(() =>
            {
                _stepArr[_stepIndex-1].SetActive(false);
                _stepArr[_stepIndex].SetActive(true);
                _isFreezing = true;
                switch (_stepIndex)
                {
                    case 1:
                        _containerMgr.Init(false); //向下
                        _containerMgr.RolesMovePoint("StopPoint", 7);
                        _isAddRole = true;
                        break;
                    case 2:
                        _containerMgr.Init(false);
                        _containerMgr.RolesMovePoint("StopPoint", 7);
                        _isAddRole = false;
                        break;
                    case 3:
                        _containerMgr.Init(true);//向上
                        _containerMgr.RolesMovePoint("StopPoint", 7);
                        _isAddRole = true;
                        break;
                    case 4:
                        _containerMgr.Init(true);
                        _containerMgr.RolesMovePoint("StopPoint", 5);
                        _isAddRole = false;
                        break;
                }

                
            });
        }
    }

    private void MaskFade(System.Action finishDel)
    {
        // Fades the mask sprite to opaque over one second, runs the callback, then fades it back
        // out over one second.
        _mask.GetComponent<SpriteRenderer>().DOFade(1, 1).onComplete = () =>
        {
            finishDel(); //中间回调
            _mask.GetComponent<SpriteRenderer>().DOFade(0, 1);        
        };
    }
}
