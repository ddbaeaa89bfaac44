/*
 * Clicking the gun plays its "Shoot" animation once, spawns a refrigerant bullet at the muzzle and
 * tweens it to world x = -15 over one second, with a sound effect.
 */
using DragonBones;
using DG.Tweening;
using UnityEngine;

public class RefGunCtrl : MonoBehaviour {
    [SerializeField] private GameObject _point;     //制冷剂子弹发射口
    [SerializeField] private GameObject _preItem;   //制冷剂子弹

    private UnityArmatureComponent _bone;
    /// <summary>
    /// Points at the newest bullet and is reassigned on every click.
    /// </summary>
    private GameObject _curItem;

    private void Start(){
        _bone = GetComponentInChildren<UnityArmatureComponent>();
    }

    private void OnMouseDown() {
        Shoot();
    }

    private void Shoot() { 
        _bone.animation.Play("Shoot", 1);
        _curItem = Instantiate(_preItem);
        _curItem.transform.position = _point.transform.position;
        _curItem.transform.DOMoveX(-15, 1f);
        Singleton<AudioManager>.Instance.PlayEffect("通用动作1", false);
    }
}
