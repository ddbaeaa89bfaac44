/*
 * A phone part on top of MoveToTarget_Base. Its Start records the local position, fixes the origin
 * scale at one, enables moving and gives a punch-scale. When the base scale-complete handling has
 * run, parts with IsBone play "Finish" once and then switch to a looping "Idle" after one second.
 */
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Plugins.Options;
using UnityEngine.UI;
using DG.Tweening.Core;
using DragonBones;

public class PhoneItemCtrl : MoveToTarget_Base
{
    #region Public Property

    public bool IsBone;

    #endregion

    #region Private Property

    #endregion

    #region Unity Method
    protected override void Start()
    {
        _originPos = transform.localPosition;
        // The origin scale is forced to one instead of being read from the transform.
        _originScale = Vector3.one;
        _isCanMove = true;
        transform.DOPunchScale(new Vector3(0.2f, 0.2f), 0.3f,10,1);
    }

    protected override void OnDoScaleComplete()
    {
        // The base handling runs before the bone animation.
        base.OnDoScaleComplete();
        if (IsBone)
        {
            GetComponent<UnityArmatureComponent>().animation.Play("Finish", 1);
            SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(1f, () =>
            {
                GetComponent<UnityArmatureComponent>().animation.Play("Idle", -1);
            });
        }
    }
    #endregion

    #region Private Method


    #endregion

    #region Public Method


    #endregion
}
