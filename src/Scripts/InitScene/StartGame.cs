/*
 * Plays background music, shows the intro animation only on the first Start in the process, and
 * wires the start button to play a click animation and sound, then load the next scene 0.5 s
 * later.
 */
using DragonBones;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class StartGame : MonoBehaviour
{
    [SerializeField]
    private UnityArmatureComponent _bone;

    [SerializeField]
    private GameObject _gameStartAnim;

    private Button _btnStart;

    /// <summary>
    /// Static, so it survives scene reloads and returning to this scene skips the intro.
    /// </summary>
    private static bool _isPlayAnim = true;

    private static Action cv;

    private void Awake()
    {
    }

    private void OnDestroy()
    {
    }

    private void Start()
    {
        Singleton<AudioManager>.Instance.PlayBGM("BGM1");

        if (_isPlayAnim)
        {
            _gameStartAnim.SetActive(true);
            _isPlayAnim = false;
        }

        _btnStart = GetComponentInChildren<Button>();
        _btnStart.onClick.AddListener(() => 
        {
            // Disabling the button stops repeated clicks from queueing more scene loads during the
            // wait.
            _btnStart.interactable = false;

            _bone.animation.Play("Click", 1);
            Singleton<AudioManager>.Instance.PlayEffect("Click");
            SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(0.5f,
                () => { SceneManager.LoadScene("关卡选择"); });

        });
    }

    private void Update()
    {
    }
}
