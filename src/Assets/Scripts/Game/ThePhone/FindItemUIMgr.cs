/*
 * Marks collected items in the UI. On each "GetItem" message, every image whose GameObject name
 * appears inside the message Key turns white. The listener is added in Awake and removed in
 * OnDestroy.
 */
using System;
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Plugins.Options;
using UnityEngine.UI;
using DG.Tweening.Core;

public class FindItemUIMgr : MonoBehaviour
{
    #region Public Property


    #endregion

    #region Private Property

    [SerializeField]
    private Image[] _imgs;

    #endregion

    #region Unity Method

    private void Awake()
    {
        MessageCenter.AddMsgListener("GetItem", OnGetItem);
    }

    private void OnDestroy()
    {
        MessageCenter.RemoveMsgListener("GetItem", OnGetItem);
    }

    private void Start()
    {

    }
    #endregion

    #region Private Method
    private void OnGetItem(MessageEntity me)
    {
        for(int i=0;i<_imgs.Length;i++)
        {
            // Uses Contains rather than equality, so a key like "Part(Clone)" from an instantiated
            // object still matches an image named "Part".
            if (me.Key.Contains(_imgs[i].gameObject.name))
            {
                _imgs[i].color = Color.white;
            }
        }
    }
    #endregion

    #region Public Method


    #endregion
}
