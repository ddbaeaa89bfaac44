/*
 * Handles a draggable ingredient that is dropped onto the pan. Start stores the return position
 * and shows a click hint. OnHitEnter places the ingredient over the hit object and removes it
 * after a delay. It then dispatches "Fry_NextPhase" to advance the progress bar and "ShowFryItem"
 * to reveal the cooked item.
 */
using DG.Tweening;
using DragonBones;
using UnityEngine;

public class FryItemMove : Common_Item
{
    private UnityArmatureComponent _bone;

    // Use this for initialization
    private void Start()
    {
        originPos = transform.position;
        Singleton<Tips_Touch>.Instance.ShowClick(transform.position + Vector3.up);
        _bone = GetComponent<UnityArmatureComponent>();

        state = State.idle;
        VoiceManager.Instance.PlayVoices("拖动鸡蛋加入到锅里");
    }

    public override void OnHitEnter(Collider2D collision)
    {
        state = State.idle;
        Singleton<Tips_Touch>.Instance.Close();
        base.OnHitEnter(collision);
        // This places the ingredient 2 units above the hit object before the drop plays.
        transform.position = objHit.transform.position + new Vector3(0, 2, 0);
        // Without an armature, the drop is a 0.8 s tween, but removal is scheduled after a fixed
        // 0.5 s.
        if (_bone == null)
        {
            transform.DOMove(objHit.transform.position, 0.8f);
            SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(0.5f, () =>
            {
                Destroy(gameObject);
                MessageCenter.DispatchMessage("Fry_NextPhase");
                MessageCenter.DispatchMessage("ShowFryItem");
            });
        }
        else
        {
            Debug.Log("打鸡蛋音效");
            Singleton<AudioManager>.Instance.PlayEffect("打鸡蛋");
            _bone.animation.Play("Put", 1);
            // The delay is the total time of the single "Put" playback, so removal happens when
            // the cracking animation ends.
            SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(_bone.animation.lastAnimationState.totalTime, () =>
            {
                Destroy(gameObject);
                MessageCenter.DispatchMessage("Fry_NextPhase");
                MessageCenter.DispatchMessage("ShowFryItem");
            });
        }
    }
}
