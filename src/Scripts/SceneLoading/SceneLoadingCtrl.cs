/*
 * Runs in the loading scene. It starts an async load of SceneMgr.SceneName with activation held
 * back and shows a jumping armature. Once Unity reports progress 0.9, meaning loaded and waiting
 * for activation, Update moves _curProgress up by one per frame to 100. Then it allows activation
 * and hides the armature.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using DragonBones;

public class SceneLoadingCtrl : MonoBehaviour {

    [SerializeField]
    private UnityArmatureComponent _bone;

    private AsyncOperation _async;

    /// <summary>
    /// Advances only after progress reaches 0.9, so activation comes about 100 frames later, around
    /// 1.7 seconds at 60 fps.
    /// </summary>
    private int _curProgress = 0;

    private void Start()
    {
        StartCoroutine(LoadingScene());
        _bone.gameObject.SetActive(true);
    }

    IEnumerator LoadingScene()
    {
        // Moves this object to last among its siblings.
        transform.SetAsLastSibling();

        string nextScene = SceneMgr.Instance.SceneName;
        if (string.IsNullOrEmpty(nextScene))
            yield break;
        _async = SceneManager.LoadSceneAsync(nextScene);
        _async.allowSceneActivation = false;

        _bone.animation.Play("Jump");
        yield return _async;
    }



    private void Update()
    {
        int targetProgress = 0;
        if (_async.progress < 0.9f)
        {
            targetProgress = (int)(_async.progress * 100);
        }
        else
        {
            // Past 0.9 the target jumps to 100; the branch above only covers earlier progress.
            targetProgress = 100;

            if (_curProgress < targetProgress)
            {
                _curProgress++;
            }
            else
            {
                _async.allowSceneActivation = true;
                _bone.gameObject.SetActive(false);
            }
               
        }
    }

}
