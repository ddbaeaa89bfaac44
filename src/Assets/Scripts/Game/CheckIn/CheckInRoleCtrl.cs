/*
 * Animates one check-in guest. On Start the guest walks to world Y 0.3 and then holds out its ID
 * card. The guest reacts to broadcasts from the manager. "ClickIDCard" disables the card's
 * collider and flies the card away. "CheckCardFinish" brings the card back to its original local
 * position. DragonBones "complete" events chain the animations: "StretchOut1" is followed by a
 * looping "StretchOutIdle", and "StretchOut2" by a looping "Idle". Listeners are added in Awake
 * and removed in OnDestroy, so every live instance reacts to each broadcast.
 */
using UnityEngine;
using DragonBones;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

public class CheckInRoleCtrl : MonoBehaviour
{
    #region Public Property

    /// <summary>
    /// When true, the first "StretchOut1" completion shows the finger hint on the card, and then
    /// the flag is cleared.
    /// </summary>
    public bool IsShowTips;

    #endregion

    #region Private Property

    [SerializeField]
    private GameObject _IdCard;

    private UnityArmatureComponent _bone;

    /// <summary>
    /// A local position, restored with DOLocalMove, so it stays relative to the guest wherever the
    /// guest stands.
    /// </summary>
    private Vector2 _originCardPos;
    #endregion

    #region Unity Method

    private void Awake()
    {
        MessageCenter.AddMsgListener("ClickIDCard", OnClickIDCard);
        MessageCenter.AddMsgListener("CheckCardFinish", OnCheckCardFinish);
    }

    private void OnDestroy()
    {
        MessageCenter.RemoveMsgListener("ClickIDCard", OnClickIDCard);
        MessageCenter.RemoveMsgListener("CheckCardFinish", OnCheckCardFinish);
    }

    private void Start()
    {
        _bone = GetComponentInChildren<UnityArmatureComponent>();
        _bone.AddDBEventListener("complete", OnBoneAnimFinish);
        _originCardPos = _IdCard.transform.localPosition;
        WalkForward();
    }
    #endregion

    #region Private Method
    private void OnClickIDCard(MessageEntity msgEntity)
    {
        // The collider is not re-enabled here, so the card cannot be clicked a second time.
        _IdCard.GetComponent<Collider2D>().enabled = false;
        _IdCard.GetComponent<SpriteRenderer>().sortingOrder = 10;
        // The target is in world coordinates, unlike the local position used on return.
        _IdCard.transform.DOMove(new Vector3(1.5f, -3f), 0.5f).onComplete = () =>
        {
            _IdCard.SetActive(false);
            _bone.animation.Play("StretchOut2", 1);
        };
        //隐藏提示
        Singleton<Finger_Tips>.Instance.CloseFinger();
    }

    private void OnCheckCardFinish(MessageEntity msgEntity)
    {
        _bone.animation.Play("StretchOut1", 1);
        SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(0.7f, () =>
        {
            _IdCard.SetActive(true);
            // The card is reactivated before the move because the click handler hid it.
            _IdCard.transform.DOLocalMove(_originCardPos, 0.5f).onComplete = () =>
            {
                _bone.animation.Play("StretchOut2", 1);
            };
            

        });
    }

    private void OnBoneAnimFinish(string type, EventObject eo)
    {
        if(eo.animationState.name == "StretchOut1")
        {
            _bone.animation.Play("StretchOutIdle", -1);
            if (IsShowTips)
            {
                Singleton<Finger_Tips>.Instance.ShowFingerClick(_IdCard.transform.position);
                IsShowTips = false;
            }
        }
        if(eo.animationState.name == "StretchOut2")
        {
            _bone.animation.Play("Idle", -1);
        }
    }

    private void WalkForward()
    {
        _bone.animation.Play("Walk", -1);
        //走路音效
        Singleton<AudioManager>.Instance.PlayEffect("角色走路");
        // The walk always ends at world Y 0.3 after 3 s of linear motion, whatever the starting
        // height.
        transform.DOMoveY(0.3f, 3f).SetEase(Ease.Linear).onComplete = () =>
        {
            _bone.animation.Play("StretchOut1", 1);
            //暂停走路音效
            Singleton<AudioManager>.Instance.StopEffect("角色走路");
        };
    }
    #endregion

    #region Public Method


    #endregion
}
