/*
 * Runs the level-select scene: clicking "StartCol" zooms the camera in and shows a help-screen
 * animation and voice line for the current level, then the camera pulls out, zooms onto a random
 * room and loads that level's scene. Level order comes from a static array built by
 * GameHelper.RandomTheNum(6), indexed by a static play counter that persists across scene loads.
 * Clicking the other named collider starts the room move directly.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using DragonBones;
using UnityEngine.SceneManagement;

public class SelectGameMgr : MonoBehaviour
{
    /// <summary>
    /// Static so the order survives reloading this scene; rebuilt only when _playTimes is 0.
    /// </summary>
    private static int[] _curLvArr;
    static int _playTimes;

    [SerializeField]
    private UnityArmatureComponent _boneScreen;

    [SerializeField]
    private UnityArmatureComponent _boneHelpScreen;
    
    private CameraFilterPack_Blur_Movie _cameraFilter;
    private bool _isSetCameraFilter;

    private bool _isLoadScene;
    private bool _isMoveCamera;
    private int _curLv;

    private void Awake()
    {
    }

    private void OnDestroy()
    {
    }

    private void Start()
    {
        // After six rounds _playTimes is 6, so it resets to 0, which also rebuilds the array
        // below.
        _playTimes = _playTimes >= 6 ? 0:_playTimes;
        Debug.Log("playTimes======" + _playTimes);

        if (_playTimes == 0)
        {
            _curLvArr = GameHelper.RandomTheNum(6);
        }
    }

	private void Update()
    {
        // Skips world clicks when CheckIsClickUIObj reports a UI hit, so colliders behind UI don't
        // react.
        if (CheckClickUIObj.CheckIsClickUIObj())
            return;

        if (Input.GetMouseButtonDown(0))
        {
            Vector2 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            Collider2D col = Physics2D.OverlapPoint(mousePos);

            if (col == null)
                return;

            //开始
            if (col.gameObject.name == "StartCol")
            {
                // Hiding the start collider prevents a second click from restarting the zoom.
                col.gameObject.SetActive(false);
                Camera.main.DOOrthoSize(1.7f, 1.5f);
                Camera.main.transform.DOMove(new Vector3(3.22f, -4.5f, -10), 1.5f).onComplete = () =>
                {
                    //由系统指挥中枢引导进入游戏
                    ShowHelpScreen();
                };
                Singleton<AudioManager>.Instance.PlayEffect("点击音效2");
            }

            if (col.gameObject.name == "显示器帮助")
            {
                CameraMoveToRoom();
            }

        }
    }

    //镜头移动到任一房间
    private void CameraMoveToRoom()
    {
        // Guard so the move runs once per scene load even if both the help-screen timer and a
        // click call it.
        if (_isMoveCamera)
            return;

        _isMoveCamera = true;

        // Counted here so the next load of this scene reads the next entry of _curLvArr.
        _playTimes++;

        // The integer Random.Range excludes the max, so index is 1 to 6.
        int index = UnityEngine.Random.Range(1, 7);

        GameObject room = GameObject.Find("房间" + index);
        var pos = room.transform.position;
        // z = -10 keeps the camera in front of the 2D scene when it moves onto the room.
        pos.z = -10;
        Camera.main.transform.DOMove(new Vector3(-0.2f, 1.6f, -10f), 2.0f);
        // Sequence: 2 s pull-out to ortho size 8, 0.5 s pause, then 1 s zoom onto the room at size
        // 1.4 before the scene loads.
        Camera.main.DOOrthoSize(8, 2).onComplete = () =>
        {
            SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(
                0.5f, () =>
                {
                    Camera.main.transform.DOMove(pos, 1.0f);
                    Camera.main.DOOrthoSize(1.4f, 1).onComplete = () =>
                    {
                        LoadToScene();
                    };
                });
        };
    }

    private void ShowHelpScreen()
    {
        // Array values are shifted by one into level numbers; e.g. an entry of 0 gives level 1 and
        // the "Idle1" animation.
        _curLv = _curLvArr[_playTimes] + 1;

        Debug.Log(_curLv);

        _boneHelpScreen.gameObject.SetActive(true);
        _boneHelpScreen.animation.Play("Idle" + _curLv, 1);
        // Waits the full length of the animation just started, so the camera move begins as it
        // ends.
        SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(
            _boneHelpScreen.animation.lastAnimationState.totalTime, () =>
            {
                CameraMoveToRoom();
            });

        //播放桑迪语音介绍
        switch ("Idle" + _curLv)
        {
            case "Idle1":
                VoiceManager.Instance.PlayVoices("我需要清洁房间");
                break;
            case "Idle2":
                VoiceManager.Instance.PlayVoices("我们的空调坏了");
                break;
            case "Idle3":
                VoiceManager.Instance.PlayVoices("糟糕发生火警了");
                break;
            case "Idle4":
                VoiceManager.Instance.PlayVoices("我需要预订早餐");
                break;
            case "Idle5":
                VoiceManager.Instance.PlayVoices("我需要唤醒服务");
                break;
            case "Idle6":
                break;
        }
    }

    private void LoadToScene()
    {
        // Guard stops a second load if the zoom completion fires again.
        if (_isLoadScene)
            return;
        _isLoadScene = true;

        // The animation name doubles as the key, so level n loads the nth scene below; a level
        // outside 1–6 matches no case and loads nothing.
        string sceneName = "Idle" + _curLv;
        Debug.Log("scene====" + _curLv);
        switch (sceneName)
        {
            case "Idle1":
                Debug.Log("整理房间");
                SingletonNormal<SceneMgr>.Instance.LoadNextScene("客房清洁");
                break;
            case "Idle2":
                Debug.Log("修理空调");
                SingletonNormal<SceneMgr>.Instance.LoadNextScene("修理空调");
                break;
            case "Idle3":
                Debug.Log("火警预警");
                SingletonNormal<SceneMgr>.Instance.LoadNextScene("佩戴面具");
                break;
            case "Idle4":
                Debug.Log("做早餐");
                SingletonNormal<SceneMgr>.Instance.LoadNextScene("菜单");
                break;
            case "Idle5":
                Debug.Log("唤醒服务");
                SingletonNormal<SceneMgr>.Instance.LoadNextScene("寻找零件");
                break;
            case "Idle6":
                SingletonNormal<SceneMgr>.Instance.LoadNextScene("办理登记");
                break;
        }
    }
}
