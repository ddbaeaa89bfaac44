/*
 * Egg-filtering stage. It spawns _goPre in Start and again on each "Next_Item" until three have
 * been spawned. The third "Next_Item" then shows the game-over effect and asks for progress "和面团".
 * Each "Play_Bone_Anim" plays a sound and the "Filt" animation numbered by the current item.
 */
using UnityEngine;
using DragonBones;
using DG.Tweening;

public class SplitEgg : MonoBehaviour
{
    [SerializeField] GameObject _goPre;
    UnityArmatureComponent _bone;
    /// <summary>
    /// Starting at 1 makes the first item play "Filt1". The next two items play "Filt2" and
    /// "Filt3".
    /// </summary>
    int _index = 1;

    private void Awake()
    {
        MessageCenter.AddMsgListener("Play_Bone_Anim", OnPlayBoneAnim);
        MessageCenter.AddMsgListener("Next_Item", OnNextItem);
    }

    private void OnDestroy()
    {
        MessageCenter.RemoveMsgListener("Play_Bone_Anim", OnPlayBoneAnim);
        MessageCenter.RemoveMsgListener("Next_Item", OnNextItem);
    }

    void Start()
    {
        _bone = GetComponentInChildren<UnityArmatureComponent>();

        Instantiate(_goPre);
    }

    // 找到下一个东西
    private void OnNextItem(MessageEntity msgEntity)
    {
        _index++;
        // _index values 2 and 3 spawn the second and third items. At 4 the stage ends.
        if (_index <= 3)
        {
            Instantiate(_goPre);
        }
        else
        {
            Debug.Log("鸡蛋过滤完成");
            MessageCenter.DispatchMessage("ShowGameOverEffect");
            Debug.Log("完成油条过滤鸡蛋");
            MessageCenter.DispatchMessage("SHOW_PROGRESS", new MessageEntity("和面团"));
        }
    }

    private void OnPlayBoneAnim(MessageEntity msgEntity)
    {
        Debug.Log("沾蛋液音效");
        Singleton<AudioManager>.Instance.PlayEffect("沾蛋液");
        _bone.animation.Play("Filt" + _index, 1);
    }
}
