/*
 * Plays the pan and food-item DragonBones animations in response to messages. It subscribes in
 * Awake and unsubscribes in OnDestroy. The pan armature and Animator are looked up in Start, so
 * the handlers rely on Start having run. "StartCook" and "ShowFryItem" start the "Cook"
 * animations, and "FanGuo" triggers the Animator's "Move" flag and passes control on to the
 * progress bar.
 */
using DragonBones;
using UnityEngine;

public class FryItemCallBack : MonoBehaviour
{
    /// <summary>
    /// 鸡蛋
    /// </summary>
    [SerializeField]
    private UnityArmatureComponent _itemBone;

    private UnityArmatureComponent _guoBone;
    private Animator _animator;

    private void Awake()
    {
        MessageCenter.AddMsgListener("ShowFryItem", OnShowFryItem);
        MessageCenter.AddMsgListener("StartCook", OnStartCook);
        MessageCenter.AddMsgListener("FanGuo", OnFanGuo);
        MessageCenter.AddMsgListener("ItemDone", OnItemDone);
    }

    private void OnDestroy()
    {
        MessageCenter.RemoveMsgListener("ShowFryItem", OnShowFryItem);
        MessageCenter.RemoveMsgListener("StartCook", OnStartCook);
        MessageCenter.RemoveMsgListener("FanGuo", OnFanGuo);
        MessageCenter.RemoveMsgListener("ItemDone", OnItemDone);
    }

    private void OnItemDone(MessageEntity msgEntity)
    {
    }

    // Use this for initialization
    private void Start()
    {
        _guoBone = GetComponentInChildren<UnityArmatureComponent>();
        _animator = GetComponent<Animator>();
    }

    private void OnFanGuo(MessageEntity msgEntity)
    {
        _animator.SetBool("Move", true);
        // Fry_Progress handles "Fry_NextPhase" by marking the current phase's action as done.
        MessageCenter.DispatchMessage("Fry_NextPhase");
    }

    private void OnStartCook(MessageEntity msgEntity)
    {
        // A play count of -1 tells DragonBones to use the play count stored in the animation data.
        _guoBone.animation.Play("Cook", -1);
    }

    private void OnShowFryItem(MessageEntity msgEntity)
    {
        _itemBone.gameObject.SetActive(true);
        _itemBone.animation.Play("Cook", -1);
    }
}
