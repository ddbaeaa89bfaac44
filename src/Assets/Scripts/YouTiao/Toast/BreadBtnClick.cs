/*
 * The toaster button. A click counts only while the timer runs and AngleZ is strictly between -90
 * and -135. It then plays a click sound, closes the hint, pops the bread through BakeBreadMgr and
 * stops the timer.
 */
using UnityEngine;
using DG.Tweening;

public class BreadBtnClick : MonoBehaviour
{
    private void OnMouseDown()
    {
        if (BakeBreadMgr.Instance.IsStart && BakeBreadMgr.Instance.AngleZ < -90 && BakeBreadMgr.Instance.AngleZ > -135)
        {
            // 多士炉启动开关
            Debug.Log("点击开关音效");
            Singleton<AudioManager>.Instance.PlayEffect("点击煤气炉声音");

            // 面包弹起
            Debug.Log("面包弹起");

            Singleton<Tips_Touch>.Instance.Close();
            BakeBreadMgr.Instance.BreadUp();
            BakeBreadMgr.Instance.IsStart = false;
        }
        else
        {
        }
    }
}
