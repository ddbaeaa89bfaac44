/*
 * Runs an air-conditioner repair mini-game as a chain of stages joined by messages and tween
 * callbacks. Four FinishOneScrew messages open the cover. A click on the filter moves it to the
 * centre for cleaning, and FINISH_STEP puts it back and enables the bottle. A bottle click shows
 * the refill item, and FinishAddBottle closes the cover and ends the level with
 * PLAY_GAMEOVER_ANIM. Stage progress lives in _screwCount, _isAddBottle and the two positions
 * saved in Start, which must be read before any tween moves the objects.
 */
using DragonBones;
using DG.Tweening;
using UnityEngine;

public class RepairAirConditionMgr : MonoBehaviour {
    [SerializeField] private GameObject _conditionCover;    //空调盖子
    [SerializeField] private GameObject _filter;            //膜布
    [SerializeField] private GameObject _conditionBottom;   //空调屉
    [SerializeField] private GameObject _CleanFilterCtrl;   //清洗滤网的脚本控制器
    [SerializeField] private GameObject _bottle;            //制冷剂
    [SerializeField] private GameObject _addBottleItem;     //制冷剂子弹
    [SerializeField] private GameObject _wind;              //风
    [SerializeField] private ParticleSystem _ps;            //粒子效果

    private Vector2 _filterPos;     //膜布原本的位置
    private int _screwCount;        //螺丝盖数量
    private bool _isAddBottle;
    private Vector2 _coverOriginPos;

    private void Awake() {
        MessageCenter.AddMsgListener("FinishOneScrew", OnFinishOneScrew);
        MessageCenter.AddMsgListener("FINISH_STEP", OnFinishStep);
        MessageCenter.AddMsgListener("FinishAddBottle", OnFinishAddBottle);
    }

    private void OnDestroy() {
        MessageCenter.RemoveMsgListener("FinishOneScrew", OnFinishOneScrew);
        MessageCenter.RemoveMsgListener("FINISH_STEP", OnFinishStep);
        MessageCenter.RemoveMsgListener("FinishAddBottle", OnFinishAddBottle);
    }

    private void Start(){
        // Stored as a local position because FinishCleanFilter returns the filter with
        // DOLocalMove, while the cover's position is stored in world space for DOMove.
        _filterPos = _filter.transform.localPosition;
        Singleton<Finger_Tips>.Instance.ShowFingerClick(new Vector2(-5.8f, 1.7f));
        _coverOriginPos = _conditionCover.transform.position;
        VoiceManager.Instance.PlayVoices("点击螺丝打开空调盖子");
    }

    private void Update() {
        if (Input.GetMouseButtonDown(0)) {
            Vector2 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            Collider2D col = Physics2D.OverlapPoint(mousePos);
            if (col == null) return;
            // The filter's collider is turned off on the first hit, so later clicks cannot start
            // the cleaning tweens a second time.
            if (col.gameObject.name == "滤网"){
                col.gameObject.GetComponent<Collider2D>().enabled = false;
                CleanFilter();
                Singleton<Finger_Tips>.Instance.CloseFinger();
                Singleton<AudioManager>.Instance.PlayEffect("Click", false);
            }
            if (col.gameObject.name == "雪种瓶") {
                // _isAddBottle is never cleared, so only the first bottle click shows
                // _addBottleItem.
                if (_isAddBottle) return;
                _isAddBottle = true;
                _addBottleItem.SetActive(true);
                Singleton<Finger_Tips>.Instance.CloseFinger();
                Singleton<AudioManager>.Instance.PlayEffect("Click", false);
            }
        }
    }

    //完成其中一个螺丝
    private void OnFinishOneScrew(MessageEntity msgEntity) { 
        _screwCount++;
        // Each screw adds one, so the cover opens on the fourth message; after three screws
        // nothing happens yet.
        if (_screwCount >= 4) {
            OpenConditionCover();
        }
    }

    //完成了清洗滤网的操作
    private void OnFinishStep(MessageEntity msgEntity) {
        // Every FINISH_STEP message is handled here as the end of filter cleaning, whatever its
        // Key.
        FinishCleanFilter();
    }

    //添加空调雪种完成
    private void OnFinishAddBottle(MessageEntity msgEntity) {
        _addBottleItem.SetActive(false);
        // Sequence: wait 2f, move the cover back to its saved position over 1s, dispatch
        // CoverMoveFinish, wait another 3f, then finish the level.
        SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(2f, () => {
            _conditionCover.transform.DOMove(_coverOriginPos, 1f).onComplete = () => {
                MessageCenter.DispatchMessage("CoverMoveFinish");
                SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(3f, () => {
                    FinishRepairAirCondition();
                });
            };
        });
    }

    //完成整个修空调操作
    private void FinishRepairAirCondition() {
        _wind.SetActive(true);
        _wind.GetComponent<UnityArmatureComponent>().animation.Play("Idle", -1);
        _ps.Play();
        Singleton<AudioManager>.Instance.PlayEffect("Right", false);
        VoiceManager.Instance.PlayVoices("太棒了空调修好了");
        // The level-over message is delayed through WaitForTimeToDo with 3f, after the wind,
        // particles and voice have started.
        SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(3f, () => {
            Debug.Log("完成修空调关卡");
            MessageCenter.DispatchMessage("PLAY_GAMEOVER_ANIM");
        });
    }

    //打开空调盖
    private void OpenConditionCover() { 
        // Shakes the cover by up to 3 degrees around z for 0.5s, played twice as a yoyo. The 1.5f
        // delay below starts at the same time, so the removal follows the shake.
        _conditionCover.transform.DOPunchRotation(new Vector3(0, 0, 3), 0.5f, 10, 1f).SetLoops(2, LoopType.Yoyo);
        SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(1.5f, () => {
            Singleton<AudioManager>.Instance.PlayEffect("拆除", false);
            // Slides the cover to x = -20. OnFinishAddBottle later returns it to _coverOriginPos.
            _conditionCover.transform.DOMoveX(-20, 1f);
            _filter.SetActive(true);
            Singleton<Finger_Tips>.Instance.ShowFingerClick(new Vector2(-1.5f, 0.5f));
            // Turns off the bottle's collider so OverlapPoint cannot find it until BottleReady
            // re-enables it after the filter is cleaned.
            _bottle.GetComponent<Collider2D>().enabled = false;
            VoiceManager.Instance.PlayVoices("让我们帮忙清洁滤网吧");
        });
    }

    //清洗滤网
    private void CleanFilter() {
        // The drawer sprite and both bottle meshes fade to 0 over 1s while the filter moves, which
        // clears the scene behind the cleaning view.
        _conditionBottom.GetComponent<SpriteRenderer>().DOFade(0, 1f);
        _bottle.GetComponentInChildren<MeshRenderer>().material.DOFade(0, 1f);
        _bottle.transform.Find("雪种瓶盖子").GetComponent<MeshRenderer>().material.DOFade(0, 1f);
        // The cleaning controller is only activated once the filter reaches the world origin.
        _filter.transform.DOMove(Vector3.zero, 1f).onComplete = () => {
            _CleanFilterCtrl.SetActive(true);
        };
    }

    //清洗滤网完成，完成放回滤网操作
    private void FinishCleanFilter() {
        // The bottle fades back in over 1.5s, alongside the 1s drawer fade that the next steps
        // wait on.
        _bottle.GetComponentInChildren<MeshRenderer>().material.DOFade(1, 1.5f);
        _bottle.transform.Find("雪种瓶盖子").GetComponent<MeshRenderer>().material.DOFade(1, 1.5f);
        // Chained callbacks: the drawer fade-in finishes, then the filter returns over 0.8s, then
        // particles play and the bottle becomes clickable.
        _conditionBottom.GetComponent<SpriteRenderer>().DOFade(1, 1f).onComplete = () => {
            _filter.transform.DOLocalMove(_filterPos, 0.8f).onComplete = () => {
                _ps.Play();
                BottleReady();
            };
        };
    }

    //制冷剂准备完成
    private void BottleReady() {
        _bottle.GetComponent<Collider2D>().enabled = true;
        // Places the finger hint half a unit to the right of the bottle.
        Singleton<Finger_Tips>.Instance.ShowFingerClick(_bottle.transform.position + new Vector3(0.5f, 0));
        VoiceManager.Instance.PlayVoices("给空调添加雪种");
    }
}
