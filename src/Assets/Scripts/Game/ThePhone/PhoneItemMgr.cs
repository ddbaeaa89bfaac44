/*
 * Drives phone assembly and then dialling. Parts in _items are shown one at a time, and each
 * "FinishOne" message reveals the next. After the last part, _phoneTips shows for 3 seconds, then
 * the upper phone and the dial canvas replace the bottom part. Each "PhoneBtnClick" message is
 * compared with the name of _imgTips[_phoneIndex]. A correct press tints that tip cyan and
 * advances.
 */
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Plugins.Options;
using UnityEngine.UI;
using DG.Tweening.Core;

public class PhoneItemMgr : MonoBehaviour
{
    #region Public Property


    #endregion

    #region Private Property

    [SerializeField]
    private GameObject[] _items;

    [SerializeField]
    private GameObject _phoneBottom;

    [SerializeField]
    private GameObject _phoneUp;

    [SerializeField]
    private GameObject _phoneTips;

    [SerializeField]
    private GameObject _phoneCanvas;

    [SerializeField]
    private Image[] _imgTips;

    private int _index = 0;

    private int _phoneIndex = 0;

    #endregion

    #region Unity Method

    private void Awake()
    {
        MessageCenter.AddMsgListener("FinishOne", OnFinishOne);
        MessageCenter.AddMsgListener("PhoneBtnClick", OnPhoneBtnClick);
    }

    private void OnDestroy()
    {
        MessageCenter.RemoveMsgListener("FinishOne", OnFinishOne);
        MessageCenter.RemoveMsgListener("PhoneBtnClick", OnPhoneBtnClick);
    }

    private void Start()
    {
        ShowItem();
        VoiceManager.Instance.PlayVoices("让我们把电话安装起来");
    }
    #endregion

    #region Private Method
    private void OnFinishOne(MessageEntity msgEntity)
    {
        _index++;
        // Example with four items: the fourth "FinishOne" takes _index to 4, and the completion
        // branch runs instead of ShowItem.
        if (_index < _items.Length)
        {
            ShowItem();
        }
        else
        {
            Debug.Log("完成电话拼装");
            _phoneTips.SetActive(true);
            SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(3.0f, () =>
            {
                _phoneTips.SetActive(false);
                _phoneUp.SetActive(true);
                _phoneBottom.SetActive(false);
                _phoneCanvas.SetActive(true);
            });
        }
    }

    private void OnPhoneBtnClick(MessageEntity me)
    {
        // Value[0] is compared as text with the image name, so tip images must be named exactly as
        // the sent value prints.
        if(me.Value[0].ToString() == _imgTips[_phoneIndex].name)
        {
            _imgTips[_phoneIndex].color = Color.cyan;

            // _phoneIndex stops at the last tip. A correct press on the last tip only re-tints it.
            if(_phoneIndex < _imgTips.Length - 1)
            {
                _phoneIndex++;

                // Completion fires when _phoneIndex reaches 2, which is after two correct presses,
                // whatever _imgTips.Length is. Reaching 2 needs at least three tips. With three
                // tips: the first correct press gives 1, and the second gives 2 and dispatches
                // game over 2 s later.
                if(_phoneIndex >= 2)
                {
                    Debug.Log("完成拨打电话");
                    SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(2f, () =>
                    {
                        MessageCenter.DispatchMessage("PLAY_GAMEOVER_ANIM");
                    });
                }
                
            }
        }
    }

    //展示零件
    private void ShowItem()
    {
        _items[_index].SetActive(true);
    }
    #endregion

    #region Public Method


    #endregion
}
