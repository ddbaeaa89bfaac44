/*
 * Fills a fixed set of button slots with randomly chosen entries from the more-games config list.
 * Clicking a slot sends its package name to UI_More.GoToApp. The "ShowMoreGameItem" message pops
 * the slots up after 0.5 s. The slot's GameObject name links a button back to its config entry.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIMoreGameItemMgr : MonoBehaviour
{
    private List<SpreadUINode> _spreadUIList;


    [SerializeField]
    private GameObject[] _items;

    [SerializeField]
    private UI_More _uiMore;

    [SerializeField]
    private Button _btnMorePanel;

    [SerializeField]
    private GameObject _moreGamePanel;

    private void Awake()
    {
        MessageCenter.AddMsgListener("ShowMoreGameItem", OnShowMoreGameItem);
    }

    private void OnDestroy()
    {
        MessageCenter.RemoveMsgListener("ShowMoreGameItem", OnShowMoreGameItem);
    }

    // Use this for initialization
    private void Start()
    {
        _spreadUIList = Singleton<UIMoreGameConfig>.Instance.SpreadUIList;
        InitItem();

        _btnMorePanel.onClick.AddListener(delegate()
        {
            Singleton<AudioManager>.Instance.PlayEffect("按钮");
            _moreGamePanel.SetActive(true);
        });
    }

    private void OnShowMoreGameItem(MessageEntity msgEntity)
    {
        ShowItem();
    }

    /// <summary>
    /// 初始化
    /// </summary>
    private void InitItem()
    {
        // If there are fewer entries than slots, the slots are left unfilled.
        if (_spreadUIList.Count < _items.Length)
        {
            return;
        }

        // A full shuffle is made, and only its first _items.Length indices are used, so every slot
        // gets a different entry.
        int[] randomNums = RandomTheNum(_spreadUIList.Count);
        for (int i = 0; i < _items.Length; i++)
        {
            _items[i].transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprite/" + _spreadUIList[randomNums[i]].Sprite);
            // The name is used as the lookup key in OnBtnClick.
            _items[i].name = _spreadUIList[randomNums[i]].Name;
            EventTriggerListener.Get(_items[i]).onClick = OnBtnClick;
        }
    }

    /// <summary>
    /// 处理按钮逻辑
    /// </summary>
    /// <param name="go"></param>
    private void OnBtnClick(GameObject go)
    {
        for (int i = 0; i < _spreadUIList.Count; i++)
        {
            // Every entry whose name matches is opened, so duplicate names would each call
            // GoToApp.
            if (_spreadUIList[i].Name == go.name)
            {
                Debug.Log("name=====" + _spreadUIList[i].Name);
                Debug.Log("packageName=====" + _spreadUIList[i].Packname);
                _uiMore.GoToApp(_spreadUIList[i].Packname);
                go.GetComponentInChildren<ParticleSystem>().Play();
            }
        }
    }

    /// <summary>
    /// 弹出所有的按钮
    /// </summary>
    private void ShowItem()
    {
        if (_spreadUIList.Count < _items.Length)
        {
            return;
        }
        SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(0.5f, () =>
         {
             for (int i = 0; i < _items.Length; i++)
             {
                 _items[i].SetActive(true);
                 // The slots rise to 140, 280, 420 and so on in 1.2 s, with an overshooting ease.
                 _items[i].GetComponent<RectTransform>().DOAnchorPosY(140 * (i + 1), 1.2f).SetEase(Ease.OutBack);
             }
         });

    }

    /// <summary>
    /// Fisher–Yates shuffle of 0 to length-1. Random.Range on ints excludes the maximum, so i+1
    /// lets position i stay in place.
    /// </summary>
    private int[] RandomTheNum(int length)
    {
        int[] tempArray = new int[length];
        for (int i = 0; i < length; i++)
        {
            tempArray[i] = i;
        }
        int tempValue;
        int tempIndex;
        for (int i = tempArray.Length - 1; i > 0; i--)
        {
            tempIndex = Random.Range(0, i + 1);
            tempValue = tempArray[i];
            tempArray[i] = tempArray[tempIndex];
            tempArray[tempIndex] = tempValue;
        }
        return tempArray;
    }
}
