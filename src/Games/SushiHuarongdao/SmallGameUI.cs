/*
 * Singleton end-of-round panel. Success and Fail each play a sound and show the shared objUI root
 * plus their own result object, with the particle system played on success and stopped on failure.
 * Return and Replay reset Time.timeScale to 1 before changing scene: Return loads the game entry
 * scene and Replay reloads the active one.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SmallGameUI : Singleton<SmallGameUI> {
    public GameObject objUI;
    public ParticleSystem ps;
    public GameObject success;
    public GameObject fail;
    public Image img;
    public GameObject objNext;
    public GameObject objBack;
    private void Start()
    {
    }
    public void Success()
    {
        Singleton<AudioManager>.Instance.PlayEffect("小游戏通关",false);
        objUI.SetActive(true);
        ps.Play();
        success.SetActive(true);
    }

    public void Fail()
    {
        Singleton<AudioManager>.Instance.PlayEffect("小游戏失败",false);
        objUI.SetActive(true);
        ps.Stop();
        fail.SetActive(true);

    }

    public void Return(string sceneName)
    {
        PlayerPrefs.SetInt("FristRunHuaRongDao", -1);
        Singleton<AudioManager>.Instance.PlayEffect("按钮",false);
        Time.timeScale = 1;
        SingletonNormal<SceneMgr>.Instance.LoadNextScene("游戏入口");
    }

    public void Replay()
    {
        Singleton<AudioManager>.Instance.PlayEffect("按钮",false);
        Time.timeScale = 1;
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// When the first-run key is 1, it enables the back button's animation only once the saved
    /// level is above 3. For any other key value, it turns off the back animation and turns on the
    /// next button's.
    /// </summary>
    private void SetBtnAnimation()
    {
        if (PlayerPrefs.GetInt("FristRunHuaRongDao") == 1)
        {
            if (PlayerPrefs.GetInt("huarongdaoLevel") > 3)
            {
                objBack.GetComponent<Animator>().enabled = true;
            }
        }
        else
        {
            objBack.GetComponent<Animator>().enabled = false;
            objNext.GetComponent<Animator>().enabled = true;
        }
    }
}
