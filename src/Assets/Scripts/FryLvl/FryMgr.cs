/*
 * Listens for STEP_FINISHED while alive and answers by dispatching ShowGameOverEffect, then
 * SHOW_PROGRESS with a string payload; OnDestroy removes the listener so later messages do not
 * reach a destroyed object.
 */
using UnityEngine;

public class FryMgr : MonoBehaviour
{
    // Use this for initialization
    private void Awake()
    {
        MessageCenter.AddMsgListener("STEP_FINISHED", OnStepFinished);
    }

    private void OnDestroy()
    {
        MessageCenter.RemoveMsgListener("STEP_FINISHED", OnStepFinished);
    }

    private void OnStepFinished(MessageEntity msgEntity)
    {
        MessageCenter.DispatchMessage("ShowGameOverEffect");
        Debug.Log("完成煎东西");
        MessageCenter.DispatchMessage("SHOW_PROGRESS", new MessageEntity("烤面包"));
    }
}
