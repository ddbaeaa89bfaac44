/*
 * Plays the pot's "PourOil" animation once at double speed. When that animation completes, it
 * restores normal speed, dispatches "Start" and plays the voice prompt to press the fire button.
 */
using UnityEngine;
using DragonBones;

public class StartFry : MonoBehaviour
{
    [SerializeField] UnityArmatureComponent _guoBone;

    void Start()
    {
        _guoBone.animation.timeScale = 2;
        _guoBone.animation.Play("PourOil", 1);
        _guoBone.AddDBEventListener(EventObject.COMPLETE, OnGuoBoneAnimComplete);
    }

    private void OnGuoBoneAnimComplete(string type, EventObject eventObject)
    {
        // The complete listener can fire for any animation on this armature, so only "PourOil" is
        // acted on.
        if (eventObject.animationState.name == "PourOil")
        {
            _guoBone.animation.timeScale = 1;
            MessageCenter.DispatchMessage("Start", null);

            VoiceManager.Instance.PlayVoices("点击按钮开火");
        }
    }

}
