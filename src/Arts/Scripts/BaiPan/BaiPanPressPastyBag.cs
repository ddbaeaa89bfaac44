/*
 * While the mouse is held and dragged over this object's collider, adds up hold time, scrubs the
 * "AddPastry2" armature animation and fades in the sprite by the same progress. When the hold
 * reaches PressTime it resets the timer, shows the blueberry object and hides itself.
 */
using DragonBones;
using UnityEngine;

public class BaiPanPressPastyBag : MonoBehaviour//三明治摆盘按压奶油袋子。
{
    /// <summary>
    /// 长按时间
    /// </summary>
    public float PressTime;
    public SpriteRenderer _sr;
    public GameObject _goBlueBerry;

    DragonBones.UnityArmatureComponent _bone;
    float _curPressTime;


    void Start()
    {
        _bone = GetComponent<UnityArmatureComponent>();
        // The sprite starts fully transparent, and its alpha rises with press progress.
        _sr.color = new Color(1, 1, 1, 0);
    }

    void OnMouseDrag ()
    {
        Debug.Log("开始按压");
        _curPressTime += Time.deltaTime;
        // Clamped so progress stays within 0..1; for example, PressTime 2 held for 1 second gives
        // progress 0.5, so the animation sits halfway and alpha is 0.5.
        _curPressTime = _curPressTime > PressTime ? PressTime : _curPressTime;
        _bone.animation.GotoAndStopByProgress("AddPastry2", _curPressTime/PressTime);
        _sr.color = new Color(1, 1, 1, _curPressTime / PressTime);

        if (_curPressTime >= PressTime)
        {
            _curPressTime = 0;
            _goBlueBerry.SetActive(true);
            this.gameObject.SetActive(false);
        }
    }
}
