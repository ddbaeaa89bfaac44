/*
 * Stores the name of the scene to load next and switches to the SceneLoading scene, whose
 * SceneLoadingCtrl reads SceneName. LoadNextScene also stops all coroutines on the
 * WaitToDoSomething singleton, sets landscape-left and stops effects and voices.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class SceneMgr : SingletonNormal<SceneMgr> {

    public string SceneName;

    public SceneMgr()
    {

    }

    public void LoadNextScene(string sceneName)
    {
        // Set before the switch, because SceneLoadingCtrl reads it when the loading scene starts.
        SceneName = sceneName;
        SceneManager.LoadScene("SceneLoading");
        SingletonMono<WaitToDoSomething>.Instance.StopAllCoroutines();
        Screen.orientation = ScreenOrientation.LandscapeLeft;
        Singleton<AudioManager>.Instance.StopAllEffectAndVoice();
    }
}
