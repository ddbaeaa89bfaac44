/*
 * Coordinates the room-cleaning hub with three tasks: bed, water stain and dust. Clicking an
 * object whose name contains 叹号 hides every sign, zooms the camera and starts the task chosen by
 * the object's full name. Task completion arrives as BedCleanFinish or FINISH_STEP. Either message
 * resets the camera, shows the signs again and adds to _count. The third completion dispatches
 * PLAY_GAMEOVER_ANIM.
 */
using DG.Tweening;
using UnityEngine;

public class RoomCleanMgr : MonoBehaviour {
    [SerializeField] private GameObject[] _signs;       //需要擦拭的地方的图标
    [SerializeField] private GameObject _stepBed;       //换床垫和枕头道具
    [SerializeField] private GameObject _stepWater;     //擦拭积水的抹布道具
    [SerializeField] private GameObject _stepDust;      //吸尘器
    [SerializeField] private GameObject _cleanBed;      //床干净的床垫
    [SerializeField] private GameObject _staticBed;     //会动的床垫
    [SerializeField] private GameObject _staticWater;   //会动的积水
    [SerializeField] private GameObject _staticDust;    //会动的尘埃

    private int _count;

    private void Awake() {
        MessageCenter.AddMsgListener("BedCleanFinish", OnBedCleanFinish);
        MessageCenter.AddMsgListener("FINISH_STEP", OnFinishStep);
    }

    private void OnDestroy() {
        MessageCenter.RemoveMsgListener("BedCleanFinish", OnBedCleanFinish);
        MessageCenter.RemoveMsgListener("FINISH_STEP", OnFinishStep);
    }

    private void Start() {
    }

    private void Update() {
        if (Input.GetMouseButtonDown(0)) {
            Vector2 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            Collider2D col = Physics2D.OverlapPoint(mousePos);
            if (col == null) return;

            if (col.gameObject.name.Contains("叹号")) {
                // The clicked object must carry a RoomPointCtrl. Hiding all signs right away keeps
                // another task from being picked while one is in progress.
                col.gameObject.GetComponent<RoomPointCtrl>().ChangeSprite();
                SetSigns(false);
                SetStep(col.gameObject.name);
            }
        }
    }

    //床打扫干净了
    private void OnBedCleanFinish(MessageEntity msgEntity) { 
        ResetState();
        _cleanBed.SetActive(true);
        CheckFinish();
    }

    //擦完水渍
    private void OnFinishStep(MessageEntity me) {
        // Any Key other than 擦水渍 is taken as the dust step, which also stops the vacuum sound.
        if (me.Key == "擦水渍") {
            _stepWater.SetActive(false);
        } else {
            _stepDust.SetActive(false);
            Singleton<AudioManager>.Instance.StopEffect("吸尘器");
        }
        ResetState();
        CheckFinish();
    }

    //检查是否完成
    private void CheckFinish() { 
        _count++;
        // _count tracks completion messages, not which tasks were done, so any three completions
        // end the level.
        if (_count >= 3) {
            Debug.Log("完成清洁客房");
            SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(2f, () => {
                MessageCenter.DispatchMessage("PLAY_GAMEOVER_ANIM");
            });
        }
    }

    //还原状态
    private void ResetState() {
        // Called with no arguments, so it uses the defaults: orthographic size 5.2, centred at (0,
        // 0).
        SetCamera();
        SetSigns(true);
    }

    //设置显示隐藏
    private void SetSigns(bool state) {
        for (int i = 0; i < _signs.Length; i++) {
            _signs[i].SetActive(state);
        }
    }

    //设置相机大小和移动
    private void SetCamera(float size = 5.2f, float x = 0, float y = 0) {
        Camera.main.DOOrthoSize(size, 1);
        // The camera's z stays at -10 while only x and y change, tweened over 1 second along with
        // the zoom.
        Camera.main.transform.DOMove(new Vector3(x, y, -10), 1);
    }

    /// <summary>
    /// Names that match none of the cases fall through to default and start no task.
    /// </summary>
    private void SetStep(string name) {
        switch (name) {
            case "被子叹号":
                SetSigns(false);
                // The bed task zooms to size 4.5 and shifts the view 0.8 units left. The water and
                // dust tasks instead shift 0.85 units down.
                SetCamera(4.5f, -0.8f, 0);
                _staticBed.SetActive(false);
                _stepBed.SetActive(true);
                VoiceManager.Instance.PlayVoices("帮忙更换被子和枕头");
                break;
            case "水渍叹号":
                SetSigns(false);
                SetCamera(4.5f, 0, -0.85f);
                _staticWater.SetActive(false);
                _stepWater.SetActive(true);
                Singleton<Tips_Touch>.Instance.ShowClick(new Vector2(2.15f, 0.8f));
                VoiceManager.Instance.PlayVoices("拖动抹布擦干水渍");
                break;
            case "地板叹号":
                SetSigns(false);
                SetCamera(4.5f, 0, -0.85f);
                _stepDust.SetActive(true);
                _staticDust.SetActive(false);
                VoiceManager.Instance.PlayVoices("拖动吸尘器帮忙除尘");
                break;
            default:
                break;
        }
    }

}
