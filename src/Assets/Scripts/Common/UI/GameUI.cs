/*
 * Drives the in-game pause menu: Pause freezes time and swaps the pause button for the menu panel,
 * Continue restores both, and Replay and Return set time back to normal before reloading the
 * current scene or loading a named one. Start creates an EventSystem if the scene has none, so the
 * buttons can receive input, then sets the localized image.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

/// <summary>
/// UI管理器，暂停继续游戏UI等等
/// </summary>
public class GameUI : Singleton<GameUI>
{
    public GameObject objUI;

    public GameObject objPauseButton;

    [SerializeField]
    private Image _img;

    // Use this for initialization
    private void Start()
    {
        // Creating one only when none exists avoids duplicate EventSystems in scenes that already
        // have one.
        if (EventSystem.current == null)
        {
            GameObject go = new GameObject("EventSystem");
            go.AddComponent<EventSystem>();
            go.AddComponent<StandaloneInputModule>();
        }
        SetImg();
    }

    private void SetImg()
    {
        // The sprite is looked up by the image object's own name, so renaming that object changes
        // which sprite loads.
        _img.sprite = LanguageLocalization.GetImg(_img.gameObject.name);
        _img.SetNativeSize();
    }

    /// <summary>
    /// 暂停
    /// </summary>
    public void Pause()
    {
        Singleton<UI_ShowAd>.Instance.ShowInterval(false, 30);
        Singleton<AudioManager>.Instance.PlayEffect("按钮");

        // Time.timeScale persists across scene loads, so each exit path below sets it back to 1 or
        // the next scene would start frozen.
        Time.timeScale = 0;
        objUI.SetActive(true);
        objPauseButton.SetActive(false);
    }

    /// <summary>
    /// 继续
    /// </summary>
    public void Continue()
    {
        Singleton<AudioManager>.Instance.PlayEffect("按钮");

        Time.timeScale = 1;
        objUI.SetActive(false);
        objPauseButton.SetActive(true);
    }

    /// <summary>
    /// 重玩
    /// </summary>
    public void Replay()
    {
        Singleton<AudioManager>.Instance.PlayEffect("按钮");

        Time.timeScale = 1;
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        objUI.SetActive(false);
        SingletonMono<WaitToDoSomething>.Instance.StopAllCoroutines();
    }

    public void Return(string sceneName)
    {
        Singleton<AudioManager>.Instance.PlayEffect("按钮");
        Time.timeScale = 1;
        SingletonNormal<SceneMgr>.Instance.LoadNextScene(sceneName);
        objUI.SetActive(false);
    }
}
