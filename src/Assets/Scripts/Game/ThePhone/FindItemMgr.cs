/*
 * Sets up the search for phone parts. Start places each _items prefab at a slot in _trans, chosen
 * through GameHelper.RandomTheNum, and plays the intro voice. Each "GetPhoneItem" message
 * increments _count. On the fourth, the "拼装电话" scene is loaded after 2 seconds.
 */
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Plugins.Options;
using UnityEngine.UI;
using DG.Tweening.Core;

public class FindItemMgr : MonoBehaviour
{
    #region Public Property


    #endregion

    #region Private Property

    [SerializeField]
    private GameObject _itemPos;//零件位置

    [SerializeField]
    private GameObject[] _items;//零件

    [SerializeField]
    private Transform[] _trans;

    private int[] _numArr;//随机数

    private int _count = 0;

    #endregion

    #region Unity Method

    private void Awake()
    {
        MessageCenter.AddMsgListener("GetPhoneItem", OnGetPhoneItem);
    }

    private void OnDestroy()
    {
        MessageCenter.RemoveMsgListener("GetPhoneItem", OnGetPhoneItem);
    }

    private void Start()
    {
        CreateItem();
        VoiceManager.Instance.PlayVoices("让我们找到电话的零件");
    }
    #endregion

    #region Private Method
    private void OnGetPhoneItem(MessageEntity msgEntity)
    {
        _count++;
        // The threshold is fixed at 4 and does not depend on _items.Length.
        if(_count >= 4)
        {
            Debug.Log("完成找零件");
            SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(2f, () =>
            {
                SingletonNormal<SceneMgr>.Instance.LoadNextScene("拼装电话");
            });
        }
    }

    private void CreateItem()
    {
        _numArr = GameHelper.RandomTheNum(9);
        for (int i=0;i<_items.Length;i++)
        {
            GameObject go = Instantiate(_items[i]);
            // _numArr[i] is used as a _trans index. _items.Length must not exceed _numArr's
            // length, and each value used must be a valid _trans index.
            go.transform.position = _trans[_numArr[i]].position;
        }
    }
    #endregion

    #region Public Method


    #endregion
}
