/*
 * Plays a one-shot "Click" animation when the object is clicked and listens for the armature's
 * complete event to return to looping "Idle" once it ends.
 */
using DragonBones;
using UnityEngine;

public class SelectSceneItem : MonoBehaviour
{
    private UnityArmatureComponent _bone;

    private void Start()
    {
        _bone = GetComponent<UnityArmatureComponent>();
        _bone.AddDBEventListener(EventObject.COMPLETE, OnBoneAnimFinish);
    }

    private void OnMouseDown()
    {
        _bone.animation.Play("Click", 1);
    }

    private void OnBoneAnimFinish(string type,EventObject eo)
    {
        // Checking the name keeps completions of other animations from restarting Idle.
        if(eo.animationState.name == "Click")
        {
            _bone.animation.Play("Idle");
        }
    }
}
