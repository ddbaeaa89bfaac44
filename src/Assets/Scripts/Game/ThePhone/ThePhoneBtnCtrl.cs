/*
 * Handles one phone keypad button. A press raises its "唤醒服务" child by 10 sorting orders, moves the
 * shared "电话按钮灯光" light onto the button at order 21, dispatches "PhoneBtnClick" with Num and plays
 * effect AE. A release lowers the child by 10 and sets the light to order 10.
 */
using System;
using UnityEngine;

public class ThePhoneBtnCtrl : MonoBehaviour
{
    #region Public Property

    public int Num;
    public string AE;

    #endregion

    #region Private Property

    private SpriteRenderer _sr;

    private GameObject _goLight;//灯光
    #endregion

    #region Unity Method

    private void Awake()
    {
    }

    private void OnDestroy()
    {
    }

    private void Start()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).name.Contains("唤醒服务"))
            {
                // If several children match, the last one wins. If none match, _sr stays null.
                _sr = transform.GetChild(i).GetComponent<SpriteRenderer>();
            }
        }
    }


    private void OnMouseDown()
    {
        // The matching -10 on mouse up keeps the order balanced as long as every press gets a
        // release.
        _sr.sortingOrder += 10;
        SetBtnLight(21);
        MessageCenter.DispatchMessage("PhoneBtnClick", new MessageEntity(null, Num));
        //播放音效
        Singleton<AudioManager>.Instance.PlayEffect(AE);
    }

    private void OnMouseUp()
    {
        _sr.sortingOrder -= 10;
        SetBtnLight(10);
    }

    //设置灯的层级
    private void SetBtnLight(int sortingOrder)
    {
        // Looked up by name on every press and release rather than cached, so the light is shared
        // by all buttons.
        _goLight = GameObject.Find("电话按钮灯光");
        _goLight.GetComponent<SpriteRenderer>().sortingOrder = sortingOrder;
        _goLight.transform.position = transform.position;
    }
    #endregion

    #region Public Method


    #endregion
}
