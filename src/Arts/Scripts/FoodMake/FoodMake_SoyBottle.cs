/*
 * A draggable seasoning bottle built on the drag-and-drop base. It starts idle at its placed
 * position, optionally showing a click tip and playing a voice line. When dropped on a hitTag
 * trigger it snaps to pullPos, plays its animation and particles, and dispatches StartMessage
 * carrying BoneAnim. The audio follows after AudioEffectDelayTime; after DelayTime it dispatches
 * DoneMessage and destroys itself. Dropped anywhere else, it slides back through the base class.
 */
using UnityEngine;

public class FoodMake_SoyBottle : Common_Item
{
    public string VoiceName;
    public string StartMessage;
    public string DoneMessage;
    public string BoneAnim;
    public Animation animationSoyBottle;

    public ParticleSystem psEffect;
    public float DelayTime;
    public bool IsShowTip;
    public Vector2 pullPos;
    public Vector3 TipOffset;
    ///<summary>添加材料的音效名称</summary>
    public string audioName = "加粉末";
    public float AudioEffectDelayTime = 0.5f;

    public Color TipColor = Color.white;

    void Start()
    {
        // Sets originPos and state here because the base class leaves the state at disable; the
        // base class's back-slide returns the bottle to this spot.
        originPos = transform.position;
        state = State.idle;

        if (IsShowTip)
        {
            // The tip is placed at the bottle's position plus TipOffset.
            Singleton<Tips_Touch>.Instance.ShowClicksOnPos(
                new Vector2[] { transform.position + TipOffset }, TipColor);
        }
        if (!string.IsNullOrEmpty(VoiceName))
        {
            VoiceManager.Instance.PlayVoices(VoiceName);
        }
    }


    public override void TouchDown()
    {
        base.TouchDown();

        if (IsShowTip)
        {
            // Picking up the bottle removes every click tip.
            Singleton<Tips_Touch>.Instance.CloseAllClickTips();
        }
    }

    public override void TouchUpOnHit()
    {
        transform.position = pullPos;
        animationSoyBottle.Play();
        psEffect.Play();
        MessageCenter.DispatchMessage(StartMessage, new MessageEntity(BoneAnim));
        SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(AudioEffectDelayTime, () =>
        {
            Debug.Log("添加佐料的音效");
            Singleton<AudioManager>.Instance.PlayEffect(audioName, false);
        });
        SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(DelayTime, () =>
        {
            MessageCenter.DispatchMessage(DoneMessage, null);
            Destroy(gameObject);
        });
        // wait has an empty handler in the base class, so the bottle ignores input until it is
        // destroyed.
        state = State.wait;
    }
}
