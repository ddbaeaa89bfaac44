/*
 * Runs the kneading stage by spawning the prefabs in _goStepArr one at a time. Each "Next_Item"
 * schedules the next one after 1 s. After the last, "Next_Item" shows _goFold. "Play_Bone_Anim"
 * plays the message key once on the bowl armature. "FINISH_STEP" with key "Knead_Dough_Finish"
 * asks for progress "切面团".
 */
using UnityEngine;
using DragonBones;

public class KneadDough : MonoBehaviour
{
    [SerializeField] UnityArmatureComponent _bone;
    [SerializeField] GameObject[] _goStepArr;
    [SerializeField] GameObject _goFold;
    GameObject _goStep;
    /// <summary>
    /// Index of the latest spawned step. It is incremented before the delayed spawn.
    /// </summary>
    int _index;

    private void Awake()
    {
        MessageCenter.AddMsgListener("Next_Item", OnNextItem);
        MessageCenter.AddMsgListener("Play_Bone_Anim", OnPlayBoneAnim);
        MessageCenter.AddMsgListener("FINISH_STEP", OnKneadDoughFinish);
    }

    private void OnDestroy()
    {
        MessageCenter.RemoveMsgListener("Next_Item", OnNextItem);
        MessageCenter.RemoveMsgListener("Play_Bone_Anim", OnPlayBoneAnim);
        MessageCenter.RemoveMsgListener("FINISH_STEP", OnKneadDoughFinish);
    }

    void Start()
    {
        _goStep = Instantiate(_goStepArr[_index]);
    }

    // 找到下一个东西
    private void OnNextItem(MessageEntity msgEntity)
    {
        // With 3 steps, Start spawns index 0, the first two messages spawn indices 1 and 2, and
        // the third shows _goFold.
        if (_index >= _goStepArr.Length - 1)
        {
            _goFold.SetActive(true);
        }
        else
        {
            _index++;
            SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(1, () =>
            {
                _goStep = Instantiate(_goStepArr[_index]);
            });

        }
    }

    private void OnPlayBoneAnim(MessageEntity msgEntity)
    {
        _bone.animation.Play(msgEntity.Key, 1);
    }

    private void OnKneadDoughFinish(MessageEntity msgEntity)
    {
        if (msgEntity.Key == "Knead_Dough_Finish")
        {
            Debug.Log("完成和面");
            MessageCenter.DispatchMessage("SHOW_PROGRESS", new MessageEntity("切面团"));
        }
    }
}
