/*
 * Plays the check-in game as a queue of guests from _roles, one at a time. Update routes each left
 * click by collider name through these steps: the ID check, the room choice, the room-card choice
 * and handing over the printed card. _isFreezing blocks clicks while a step animates. A room or
 * card click sets it, and HideItem or CreateRole clears it. _index picks the current guest, card
 * and side-view prefab, and it only advances after a guest has walked off. After the last guest,
 * "PLAY_GAMEOVER_ANIM" is dispatched. The steps are chained with WaitForTimeToDo delays and tween
 * callbacks, so changing one delay changes what is visible when the next step fires.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DragonBones;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

public class CheckInMgr : MonoBehaviour
{
    #region Public Property


    #endregion

    #region Private Property

    /// <summary>
    /// _roles, _rolesSide and _cards are all read with _index up to _roles.Length - 1. The other
    /// two arrays therefore need at least as many entries as _roles.
    /// </summary>
    [SerializeField]
    private GameObject[] _roles;

    [SerializeField]
    private GameObject[] _rolesSide;

    [SerializeField]
    private GameObject[] _cards;

    [SerializeField]
    private UnityArmatureComponent _inspectorBone;

    [SerializeField]
    private UnityArmatureComponent _roomCardBone;

    [SerializeField]
    private GameObject _cardCol;

    [SerializeField]
    private GameObject _mask;

    [SerializeField]
    private GameObject _roomScreen;

    /// <summary>
    /// Entries 0 to 2 are the room options and 3 to 5 the room-card options. Entries 3 to 5 are
    /// also the prefabs instantiated as the printed card, so at least six entries are required.
    /// </summary>
    [SerializeField]
    private GameObject[] _selectItems;

    private GameObject _curRole;

    private int _index = 0;

    private bool _isFreezing;

    /// <summary>
    /// The printed card. It stays inactive until the card area is clicked and is destroyed when it
    /// reaches the guest.
    /// </summary>
    private GameObject _curCard;

    /// <summary>
    /// The finger hint appears only for the first printed card in the whole session.
    /// </summary>
    private bool _isShowTips = true;

    #endregion

    #region Unity Method


    private void Start()
    {
        CreateRole();
    }


    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Vector2 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            Collider2D col = Physics2D.OverlapPoint(pos);
            // Clicks on empty space, or during a frozen step, are ignored.
            if (col == null || _isFreezing)
            {
                return;
            }
            #region 证件点击
            // The branches below are separate ifs, not else-ifs, so a collider whose name matches
            // several markers runs each matching branch.
            if (col.gameObject.name.Contains("身份证"))
            {
                MessageCenter.DispatchMessage("ClickIDCard");
                CheckIDCard();
            }
            #endregion
            #region 房间点击
            if (col.gameObject.name.Contains("Room"))
            {
                // Clicking an occupied room only gives voice and sound feedback. Input stays
                // unfrozen.
                if (!col.gameObject.GetComponent<RoomCtrl>().IsHaveRole)
                {
                    CreateRoomRole(col.gameObject);
                    _isFreezing = true;
                    //播放点击音效
                    Singleton<AudioManager>.Instance.PlayEffect("Click");
                }
                else
                {
                    VoiceManager.Instance.PlayVoices("这个房间已经有人入住了");
                    //play err
                    Singleton<AudioManager>.Instance.PlayEffect("选择错误");
                }
            }
            #endregion
            #region 房卡点击
            if (col.gameObject.name.Contains("房卡"))
            {
                col.transform.DOPunchScale(new Vector3(0.3f, 0.3f, 0.3f), 0.3f, 10, 1f);
                CloseScreen();
                PlayRoomCardAnim(col.gameObject.name);
                _isFreezing = true;
                //播放点击音效
                Singleton<AudioManager>.Instance.PlayEffect("Click");
            }
            #endregion
            #region 卡片区域点击
            // If nothing has been printed yet, or the last card has already been destroyed,
            // ClickRoomCard returns at once.
            if (col.gameObject == _cardCol)
            {
                ClickRoomCard();
            }
            #endregion
        }
    }
    #endregion

    #region Private Method

    //检察身份证
    private void CheckIDCard()
    {
        // Timeline: after 0.5 s the card shows and "Check" plays. When "Check" ends,
        // "CheckCardFinish" is sent. 0.7 s later the card hides, and 1 s after that the room
        // screen opens.
        SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(0.5f, () =>
        {
            _cards[_index].SetActive(true);
            _inspectorBone.animation.Play("Check", 1);
            Singleton<AudioManager>.Instance.PlayEffect("蜂鸣2");
            // lastAnimationState is read right after Play, so this delay equals the length of the
            // "Check" animation.
            SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(_inspectorBone.animation.lastAnimationState.totalTime, () =>
            {
                MessageCenter.DispatchMessage("CheckCardFinish");
                SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(0.7f, () =>
                {
                    _cards[_index].SetActive(false);
                    SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(1.0f, () =>
                    {
                        OpenScreen();
                    });
                });

            });

        });
    }


    /// <summary>
    /// The names are matched exactly, and any other name falls through to the carrot card at entry
    /// 5.
    /// </summary>
    private void PlayRoomCardAnim(string name)
    {
        // The 2.5 s delay lets CloseScreen finish first, since it waits 1.5 s and then scales for
        // 0.6 s.
        SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(2.5f, () =>
        {
            Singleton<AudioManager>.Instance.PlayEffect("切换");
            if (name == "房卡普通")
            {
                _roomCardBone.animation.Play("PrintRegular", 1);
                CreateRoomCard(_selectItems[3]);
            }
            else if (name == "房卡猴子")
            {
                _roomCardBone.animation.Play("PrintMonkey", 1);
                CreateRoomCard(_selectItems[4]);
            }
            else
            {
                _roomCardBone.animation.Play("PrintCarrot", 1);
                CreateRoomCard(_selectItems[5]);
            }
        });
    }


    //生成房卡
    private void CreateRoomCard(GameObject go)
    {
        _curCard = Instantiate(go);
        _curCard.transform.position = _cardCol.transform.position;
        _curCard.transform.localScale = Vector3.one;
        // Kept hidden at the card area until the player clicks there.
        _curCard.SetActive(false);

        if (_isShowTips)
        {
            SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(1f, () =>
            {
                // The lambda reads _curCard when it fires one second later, not when it is
                // scheduled.
                Singleton<Finger_Tips>.Instance.ShowFingerClick(_curCard.transform.position);
            });
            _isShowTips = false;
        }
        
    }


    private void ClickRoomCard()
    {
        if (_curCard == null)
        {
            return;
        }
        _isFreezing = true;
        _roomCardBone.animation.Play("Static", 1);
        _curCard.SetActive(true);
        //关闭提示
        Singleton<Finger_Tips>.Instance.CloseFinger();
        // Needs _curRole, which CreateRole sets for the current guest.
        _curCard.transform.DOMove(_curRole.transform.position, 0.5f).onComplete = () =>
        {
            Destroy(_curCard);
            VoiceManager.Instance.PlayVoices("谢谢");
            _curRole.GetComponentInChildren<UnityArmatureComponent>().animation.Play("HappyFinish1", -1);
            GameObject.Find("爱心").GetComponent<ParticleSystem>().Play();
            SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(2.0f, () =>
            {
                RoleLeave();
            });
        };
    }

    //角色离开
    private void RoleLeave()
    {
        SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(1f, () =>
        {
            // Unity defers Destroy to the end of the frame, so _curRole's position can still be
            // read on the following lines.
            Destroy(_curRole);
            GameObject go = Instantiate(_rolesSide[_index]);
            go.transform.position = _curRole.transform.position;
            go.GetComponent<UnityArmatureComponent>().animation.Play("Walk", -1);

            // For the last guest, the ribbon particles start as the guest begins walking away,
            // before _index is advanced.
            if((_index + 1) >= _roles.Length)
            {
                GameObject.Find("彩带").GetComponent<ParticleSystem>().Play();
            }
            go.transform.DOMoveX(-14f, 4f).onComplete = () =>
            {
                Destroy(go);
                // Example with three roles: after the third guest reaches x = -14, _index becomes
                // 3, and game over is dispatched 3 s later.
                _index++;
                if (_index >= _roles.Length)
                {
                    Debug.Log("完成办理入住");
                    SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(3.0f, () =>
                    {
                        MessageCenter.DispatchMessage("PLAY_GAMEOVER_ANIM");
                    });
                }
                else
                {
                    CreateRole();
                }
            };
        });
    }

    private void CreateRole()
    {
        _curRole = Instantiate(_roles[_index]);
        // Unfreezes input so the new guest's ID card can be clicked.
        _isFreezing = false;
        SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(2f, () =>
        {
            VoiceManager.Instance.PlayVoices("欢迎光临");
        });
    }

    //生成房间角色
    private void CreateRoomRole(GameObject go)
    {
        // After 0.5 s the room receives the current guest. After 1.5 s the options switch to
        // cards, and that switch unfreezes input through HideItem.
        go.GetComponentInChildren<UnityArmatureComponent>().animation.Play("Click", 1);
        SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(0.5f, () =>
        {
            go.GetComponent<RoomCtrl>().CreateRoomRole(_curRole);
        });
        SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(1.5f, () =>
        {
            ChangeOption();
        });
    }


    private void OpenScreen()
    {
        _mask.SetActive(true);
        _roomScreen.transform.DOScale(1f, 0.6f).onComplete = ()=>
        {
            // Shows room options 0 to 2 once the screen has reached full scale.
            ShowItem(0, 3);
            VoiceManager.Instance.PlayVoices("选择一个你喜欢的房间");
        };
    }


    //关闭屏幕
    private void CloseScreen()
    {
        SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(1.5f, () =>
        {
            _mask.SetActive(false);
            _roomScreen.transform.DOScale(0f, 0.6f);
            // HideItem also clears _isFreezing, 1.5 s after the card click froze input.
            HideItem(3, 6);
        });
    }

    //展示选项图片（房间方卡）
    private void ChangeOption()
    {
        HideItem(0, 3);
        SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(0.5f, () =>
        {
            ShowItem(3, 6);
            VoiceManager.Instance.PlayVoices("选择一个你喜欢的房卡");
        });
    }


    private void ShowItem(int start, int end)
    {
        StartCoroutine(ShowItems(start, end));
    }


    private IEnumerator ShowItems(int start, int end)
    {
        // end is exclusive, and each item appears 0.15 s after the previous one.
        for (int i = start; i < end; i++)
        {
            _selectItems[i].SetActive(true);
            _selectItems[i].transform.DOPunchScale(new Vector3(0.2f, 0.2f, 0.2f), 0.3f, 10, 1f);
            yield return new WaitForSeconds(0.15f);
        }
    }


    private void HideItem(int start, int end)
    {
        for (int i = start; i < end; i++)
        {
            _selectItems[i].SetActive(false);
        }
        // Input is re-enabled every time items are hidden.
        _isFreezing = false;
    }


    #endregion

    #region Public Method


    #endregion
}
