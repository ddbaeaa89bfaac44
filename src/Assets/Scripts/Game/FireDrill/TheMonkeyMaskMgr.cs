/*
 * Handles the stopper step for a mask that prompts at once. Start shows a click hint and a voice.
 * Clicking the back armature's collider disables it, plays Middle once and closes the hint. When
 * Middle completes, one second later _maskBack is hidden, _maskBone is shown and the next voice
 * prompt plays.
 */
using UnityEngine;
using DragonBones;

public class TheMonkeyMaskMgr : MonoBehaviour
{
    [SerializeField]
    private GameObject _maskBack;
    private UnityArmatureComponent _maskBoneBack;
    [SerializeField]
    private GameObject _maskBone;

    // Use this for initialization
    private void Awake()
    {

    }

    private void OnDestroy()
    {

    }

    private void Start()
    {
        _maskBoneBack = _maskBack.GetComponentInChildren<UnityArmatureComponent>();
        _maskBoneBack.AddDBEventListener(DragonBones.EventObject.COMPLETE, OnMaskBoneBackFinish);

        // The click hint at (5, -1.5) and its prompt start straight away in Start.
        Singleton<Finger_Tips>.Instance.ShowFingerClick(new Vector2(5, -1.5f));
        VoiceManager.Instance.PlayVoices("点击取下塞子");
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Vector2 clickPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            Collider2D col = Physics2D.OverlapPoint(clickPos);
            if (col == null) return;
            // Only the armature's own object counts, and its collider is disabled so Middle cannot
            // be started twice.
            if (col.gameObject == _maskBoneBack.gameObject)
            {
                col.gameObject.GetComponent<Collider2D>().enabled = false;
                _maskBoneBack.animation.Play("Middle", 1);
                Singleton<Finger_Tips>.Instance.CloseFinger();
                Singleton<AudioManager>.Instance.PlayEffect("放置2");
            }
        }
    }

    private void OnMaskBoneBackFinish(string type, EventObject eo)
    {
        // COMPLETE fires for any clip, so only Middle leads to the swap and the wearing prompt.
        if (eo.animationState.name == "Middle")
        {
            SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(1, () =>
            {
                _maskBack.SetActive(false);
                _maskBone.SetActive(true);
                VoiceManager.Instance.PlayVoices("将面具佩戴在脸部遮住口鼻");
            });
        }
    }

}
