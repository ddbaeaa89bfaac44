/*
 * Runs the buttering, assembling and cutting sandwich stages by swapping step prefabs from
 * _stepArr. It is driven by "FINISH_STEP" keys: "Lv3TuNiuYou" gives no effect and camera 4.5,
 * "Lv3FoldSandwich" gives effect and 5.3, and "Lv3CutSandwich" gives effect and 4.5. Each advance
 * increments _index and, 2 s later, replaces the current instance and tweens the camera size.
 * Index 4 instead shows the game-over effect and swaps after 3 s. Index 5 ends the stage with
 * progress "摆盘".
 */
using UnityEngine;
using DG.Tweening;

// 天涂牛油拼三明治 场景管理器
public class TuNiuYouMgr : MonoBehaviour
{
    [SerializeField] GameObject[] _stepArr;
    [SerializeField] GameObject _goEffect;
    int _index;
    GameObject _goCurStep;

    bool _isShowEff;

    private void Awake()
    {
        MessageCenter.AddMsgListener("FINISH_STEP", OnTuNiuYouFinish);
    }

    private void OnDestroy()
    {
        MessageCenter.RemoveMsgListener("FINISH_STEP", OnTuNiuYouFinish);
    }

    void Start()
    {
        _goCurStep = Instantiate(_stepArr[_index]);
        VoiceManager.Instance.PlayVoices("涂上牛油");
    }

    private void OnTuNiuYouFinish(MessageEntity msgEntity)
    {
        if (msgEntity.Key == "Lv3TuNiuYou")
        {
            SetStep(false, 4.5f);
        }
        else if (msgEntity.Key == "Lv3FoldSandwich")
        {
            SetStep(true, 5.3f);
        }
        else if (msgEntity.Key == "Lv3CutSandwich")
        {
            SetStep(true, 4.5f);
        }
    }

    private void SetStep(bool isShowEff, float cameraScale)
    {
        // The index checks are separate ifs, so index 4 runs both the 3 s swap and the 2 s camera
        // tween, and index 5 can still swap if the array has more entries.
        _index++;
        if (_index == 5)
        {
            Debug.Log("完成涂拼切");
            MessageCenter.DispatchMessage("ShowGameOverEffect", new MessageEntity("TheLastStep"));
            MessageCenter.DispatchMessage("SHOW_PROGRESS", new MessageEntity("摆盘"));
        }
        if(_index == 4)
        {
            Debug.Log("开始切三明治");

            Debug.Log("完成涂拼");
            MessageCenter.DispatchMessage("ShowGameOverEffect");
            // Unlike the other progress requests, this one sends a null key with the value 2f.
            MessageCenter.DispatchMessage("SHOW_PROGRESS", new MessageEntity(null, 2f));
            SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(3, () =>
            {
                Destroy(_goCurStep.gameObject);
                _goCurStep = Instantiate(_stepArr[_index]);
            });
        }
        if (_index < _stepArr.Length)
        {
            if(isShowEff)
            {
                _goEffect.GetComponent<ParticleSystem>().Play();
            }
            SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(2, () =>
            {
                // _index is read when the callback runs, so at index 4 the 3 s callback does the
                // only swap.
                if (_index != 4)
                {
                    Destroy(_goCurStep.gameObject);
                    _goCurStep = Instantiate(_stepArr[_index]);
                }
                Camera.main.DOOrthoSize(cameraScale, 1);
            });
        }
    }
}
