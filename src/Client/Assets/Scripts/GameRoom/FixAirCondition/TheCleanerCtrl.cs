/*
 * Pressing the mouse on the cleaner plays "Work1", and releasing it plays "Static" once.
 */
using DragonBones;
using DG.Tweening;
using UnityEngine;

public class TheCleanerCtrl : MonoBehaviour {
    private UnityArmatureComponent _bone;

    private void Start() {
        _bone = GetComponentInChildren<UnityArmatureComponent>();
    }

    private void OnMouseDown() {
        _bone.animation.Play("Work1", -1);
    }

    private void OnMouseUp() {
        _bone.animation.Play("Static", 1);
    }
}
