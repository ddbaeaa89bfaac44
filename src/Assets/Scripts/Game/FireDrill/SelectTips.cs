/*
 * Animates the route hints tied to one path collider. ShowTips starts two looping scale pulses,
 * the second 0.4 seconds after the first. A SelectWrong naming the object in Col hides the hint
 * group, the parent of _go1, and shows _go3 blinking. CloseTips hides both and kills all three
 * tweens.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class SelectTips : MonoBehaviour {

    /// <summary>
    /// The path collider's object that this hint belongs to. It is compared with the object carried
    /// by SelectWrong.
    /// </summary>
    public GameObject Col;

    [SerializeField]
    private GameObject _go1;
    [SerializeField]
    private GameObject _go2;
    [SerializeField]
    private GameObject _go3;



    private void Awake()
    {
        MessageCenter.AddMsgListener("ShowTips", OnShowTips);
        MessageCenter.AddMsgListener("SelectWrong", OnSelectWrong);
        MessageCenter.AddMsgListener("CloseTips", OnCloseTips);
    }

    private void OnDestroy()
    {
        MessageCenter.RemoveMsgListener("ShowTips", OnShowTips);
        MessageCenter.RemoveMsgListener("SelectWrong", OnSelectWrong);
        MessageCenter.RemoveMsgListener("CloseTips", OnCloseTips);
    }

    private void Start()
    {
        
    }

    private void OnShowTips(MessageEntity me)
    {
        // SetLoops(-1, Yoyo) repeats with no end until OnCloseTips kills the tween.
        _go1.transform.DOScale(1, 1).SetLoops(-1, LoopType.Yoyo);
        SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(0.4f, () =>
        {
            _go2.transform.DOScale(1, 1).SetLoops(-1, LoopType.Yoyo);
        });
        
    }

    private void OnSelectWrong(MessageEntity me)
    {
        // Value[0] is the clicked object sent by RoleMoveMgr. Any SelectTips whose Col differs
        // ignores the message.
        if((GameObject)me.Value[0] == Col)
        {
            _go1.transform.parent.gameObject.SetActive(false);
            _go3.SetActive(true);
            _go3.GetComponent<Image>().DOFade(0.1f, 0.7f).SetLoops(-1, LoopType.Yoyo);
        }
       
    }

    private void OnCloseTips(MessageEntity msgEntity)
    {
        _go1.transform.parent.gameObject.SetActive(false);
        _go3.SetActive(false);
        _go1.transform.DOKill();
        _go2.transform.DOKill();
        _go3.GetComponent<Image>().DOKill();
    }

}
