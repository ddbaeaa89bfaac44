/*
 * Keeps one exit-confirmation canvas alive across scenes: the Escape key opens it and pauses time,
 * Close resumes time and hides it, and ExitGame quits the application. Each time Show opens it, it
 * picks a landscape or portrait reference resolution from the current orientation and reloads
 * every localized image.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_ExitGame : Singleton<UI_ExitGame>
{
    public GameObject objExitUI;

    [SerializeField]
    private Image[] _imgs;

    private void Awake()
    {
        // When Instance refers to a different object this copy is a duplicate and destroys itself;
        // otherwise it is kept across scene loads.
        if (Instance.gameObject != gameObject)
        {
            Destroy(gameObject);
        }
        else
        {
            DontDestroyOnLoad(gameObject);
        }
    }

    // Update is called once per frame
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Show();
        }
    }

    private void SetImg()
    {
        for (int i = 0; i < _imgs.Length; i++)
        {
            _imgs[i].sprite = LanguageLocalization.GetImg(_imgs[i].gameObject.name);
            _imgs[i].SetNativeSize();
        }
    }

    /// <summary>
    /// 展示退出游戏的UI
    /// </summary>
    public void Show()
    {
        // Only LandscapeLeft counts as landscape; every other orientation, LandscapeRight
        // included, gets the portrait 1080x1920 reference.
        if (Screen.orientation == ScreenOrientation.LandscapeLeft)
        {
            GetComponent<CanvasScaler>().referenceResolution = new Vector2(1920, 1080);
        }
        else
        {
            GetComponent<CanvasScaler>().referenceResolution = new Vector2(1080, 1920);
        }

        SetImg();
        Time.timeScale = 0;
        Singleton<AudioManager>.Instance.PlayEffect("按钮");
        objExitUI.SetActive(true);
    }

    /// <summary>
    /// 退出退出游戏UI的界面
    /// </summary>
    public void Close()
    {
        Time.timeScale = 1;
        Singleton<AudioManager>.Instance.PlayEffect("按钮");
        objExitUI.SetActive(false);
    }

    /// <summary>
    /// 退出游戏
    /// </summary>
    public void ExitGame()
    {
        Application.Quit();
    }
}
