/*
 * Shows one dough prefab at a time from _goPreDoughs and advances on "FINISH_STEP" messages keyed
 * "Lv4CutDough" (with particle effect) or "Lv4PressDough" (without). Two seconds after each
 * advance, the old instance is destroyed, the next one is spawned, the camera's orthographic size
 * is tweened to 5.3 and the progress object is shown. When the last prefab is already showing, the
 * message instead triggers the game-over effect and asks for progress "炸油条".
 */
using UnityEngine;
using DG.Tweening;

public class CutPressDough : MonoBehaviour
{
    [SerializeField] GameObject[] _goPreDoughs;
    [SerializeField] GameObject _goEffect;
    [SerializeField] GameObject _goProgress;
    /// <summary>
    /// Index of the prefab now shown. It starts at 0 and only grows.
    /// </summary>
    int _index;
    GameObject _goCurStep;

    private void Awake()
    {
        MessageCenter.AddMsgListener("FINISH_STEP", OnFinishDoughStep);
    }

    private void OnDestroy()
    {
        MessageCenter.RemoveMsgListener("FINISH_STEP", OnFinishDoughStep);
    }

    void Start()
    {
        _goCurStep = Instantiate(_goPreDoughs[_index]);
    }

    private void OnFinishDoughStep(MessageEntity msgEntity)
    {
        switch (msgEntity.Key)
        {
            case "Lv4CutDough":
                SetStep(true, 5.3f);
                break;
            case "Lv4PressDough":
                SetStep(false, 5.3f);
                break;
            default:
                break;
        }
    }

    private void SetStep(bool isShowEff, float cameraScale = 5.3f)
    {
        // With 3 prefabs, the first two messages move to indices 1 and 2, and the third message
        // finishes the stage.
        if(_index >= _goPreDoughs.Length - 1)
        {
            MessageCenter.DispatchMessage("ShowGameOverEffect");
            MessageCenter.DispatchMessage("SHOW_PROGRESS", new MessageEntity("炸油条"));
        }
        else
        {
            _index++;
            if (isShowEff)
            {
                _goEffect.GetComponent<ParticleSystem>().Play();
            }
            // _index is incremented before this delay, so the callback spawns the new index.
            SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(2, () =>
            {
                Destroy(_goCurStep.gameObject);
                _goCurStep = Instantiate(_goPreDoughs[_index]);
                Camera.main.DOOrthoSize(cameraScale, 1);

                // 如果已经有油条切的部分，那么进度条显示
                if(_index >= 1)
                {
                    if(!_goProgress.activeSelf)
                    {
                        _goProgress.SetActive(true);
                    }
                }
            }); 
        }
    }
}
