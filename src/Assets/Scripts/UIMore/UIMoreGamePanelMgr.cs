/*
 * Builds a scrolling list of other-game entries from UIMoreGameConfig and sends a tap on one to
 * UI_More.GoToApp with that entry's package name. Start loads the list, instantiates one item per
 * entry into the group container, then wires the back button to hide the panel. Taps are matched
 * back to entries by object name, which ShowItem sets to the entry's Name.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIMoreGamePanelMgr : MonoBehaviour
{
    /// <summary>
    /// 跳转游戏的集合
    /// </summary>
    private List<SpreadUINode> SpreadUIList;

    [SerializeField]
    private GameObject _container;

    /// <summary>
    /// 容器
    /// </summary>
    [SerializeField]
    private GameObject _groupContainer;

    /// <summary>
    /// 预制体
    /// </summary>
    [SerializeField]
    private GameObject _preItem;

    [SerializeField]
    private UI_More _uiMore;

    [SerializeField]
    private Button _btnBack;

    private void Awake()
    {
    }

    private void OnDestroy()
    {
    }

    // Use this for initialization
    private void Start()
    {
        Init();
        ShowItem();

        _btnBack.onClick.AddListener(delegate()
        {
            Singleton<AudioManager>.Instance.PlayEffect("按钮");
            gameObject.SetActive(false);
        });
    }

    private void Init()
    {
        // Must run before ShowItem, which reads SpreadUIList.
        SpreadUIList = Singleton<UIMoreGameConfig>.Instance.SpreadUIList;
    }

    /// <summary>
    /// 展示游戏
    /// </summary>
    private void ShowItem()
    {
        // Returning when items already exist keeps a repeated call from adding a second copy of
        // every entry.
        if (_groupContainer.transform.childCount > 0)
        {
            return;
        }

        for (int i = 0; i < SpreadUIList.Count; i++)
        {
            GameObject go = GameObject.Instantiate(_preItem);
            Text txtName = go.transform.Find("Name").GetComponent<Text>();
            go.transform.Find("Icon").GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprite/" + SpreadUIList[i].Sprite);
            // Chinese players see Name and others see GlobalName, but the object is always named
            // by Name so OnBtnClick can find the entry.
            if (LanguageLocalization.IsChinese)
            {
                txtName.text = SpreadUIList[i].Name;
            }
            else
            {
                txtName.text = SpreadUIList[i].GlobalName;
            }
            go.transform.SetParent(_groupContainer.transform);
            go.transform.localScale = Vector3.one;
            go.name = SpreadUIList[i].Name;

            //处理按钮事件
            EventTriggerListener.Get(go).onClick = OnBtnClick;

            // The container widens by 450 for each item from the third on: with 5 entries that is
            // 3 × 450 = 1350 added to its starting width.
            if (i > 1)
            {
                SetContainerSize();
            }
        }
    }

    /// <summary>
    /// 处理按钮逻辑
    /// </summary>
    /// <param name="go"></param>
    private void OnBtnClick(GameObject go)
    {
        // The loop does not stop at the first match, so every entry whose Name equals the clicked
        // object's name gets a GoToApp call.
        for (int i = 0; i < SpreadUIList.Count; i++)
        {
            if (SpreadUIList[i].Name == go.name)
            {
                Debug.Log("name=====" + SpreadUIList[i].Name);
                Debug.Log("packageName=====" + SpreadUIList[i].Packname);
                _uiMore.GoToApp(SpreadUIList[i].Packname);
            }
        }
    }

    /// <summary>
    /// 设置里面容器的宽度
    /// </summary>
    private void SetContainerSize()
    {
        Vector2 sizeDelta = _container.GetComponent<RectTransform>().sizeDelta;
        sizeDelta.x += 450;
        _container.GetComponent<RectTransform>().sizeDelta = sizeDelta;
    }
}
