/*
 * Listens on the MessageCenter for as long as the object lives. A SHOW_PROGRESS message that
 * carries a scene name loads that scene, and PLAY_GAMEOVER_ANIM loads the "关卡选择" scene. Both
 * listeners are removed in OnDestroy, so a destroyed manager is not called.
 */
using UnityEngine;

/// <summary>
/// 场景进度：做早餐的一步完成后进入下一步，房间游戏完成后回到大厅
/// </summary>
public class SceneProgressMgr : MonoBehaviour
{
    private void Awake()
    {
        MessageCenter.AddMsgListener("SHOW_PROGRESS", OnShowProgress);
        MessageCenter.AddMsgListener("PLAY_GAMEOVER_ANIM", OnGameOver);
    }

    private void OnDestroy()
    {
        MessageCenter.RemoveMsgListener("SHOW_PROGRESS", OnShowProgress);
        MessageCenter.RemoveMsgListener("PLAY_GAMEOVER_ANIM", OnGameOver);
    }

    //消息的 Key 是下一步的场景名，没有则不换场景
    private void OnShowProgress(MessageEntity msgEntity)
    {
        if (!string.IsNullOrEmpty(msgEntity.Key))
        {
            SingletonNormal<SceneMgr>.Instance.LoadNextScene(msgEntity.Key);
        }
    }

    private void OnGameOver(MessageEntity msgEntity)
    {
        SingletonNormal<SceneMgr>.Instance.LoadNextScene("关卡选择");
    }
}
