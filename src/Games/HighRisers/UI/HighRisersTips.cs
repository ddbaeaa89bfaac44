/*
 * Runs a click-through tutorial overlay. Start sets looping tweens on the danger markers, arrows
 * and dialogue boxes, and SetTips opens a step sequence whose index, _tips, advances with each
 * click on this object. Steps 1 to 3 and steps 4 to 7 form two separate sequences. Each click
 * shows the next prop and plays a voice clip, and the last step of each sequence hides the
 * overlay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class HighRisersTips : MonoBehaviour
{
    /// <summary>
    /// Props are used by index: slot 0 is shown at the start of both sequences and hidden at their
    /// end, slot 1's parent is the overlay root, and the other slots are the per-step panels.
    /// </summary>
    [SerializeField] private GameObject[] _prop;

    int _tips;
    [SerializeField] private Transform[] _danger;
    [SerializeField] private Transform[] _arrow;
    [SerializeField] private Transform[] _dialogueBox;
    [SerializeField] private Transform _next;
    [SerializeField] private Transform[] _hand;
    /// <summary>
    /// Clicks are ignored until SetTips has run.
    /// </summary>
    bool _isMouse = false;
    // Start is called before the first frame update
    void Start()
    {
        for (int i = 0; i < _danger.Length; i++)
        {
            // Scales once to 2 over 1 second, with no loop.
            _danger[i].DOScale(2, 1);
        }
        StartCoroutine(Arrow());
        SetDialogueBox();
    }

    void SetDialogueBox()
    {
        for (int i = 0; i < _dialogueBox.Length; i++)
        {
            _dialogueBox[i].DOScale(1.2f, 0.5f).SetLoops(-1, LoopType.Yoyo);
        }
    }

    /// <summary>
    /// Shows each hand in turn for 2 seconds while it rocks to 30 degrees and back, so only one
    /// hand is visible at a time.
    /// </summary>
    IEnumerator Hand()
    {
        for (int i = 0; i < _hand.Length; i++)
        {
            _hand[i].gameObject.SetActive(true);
            _hand[i].DORotate(new Vector3(0, 0, 30), 0.5f).SetLoops(-1, LoopType.Yoyo);
            yield return new WaitForSeconds(2);
            _hand[i].gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Starts each arrow's repeating fade 1.2 seconds after the previous one, which staggers the
    /// arrows' blinking.
    /// </summary>
    IEnumerator Arrow()
    {
        for (int i = 0; i < _arrow.Length; i++)
        {
            _arrow[i].GetComponent<SpriteRenderer>().DOFade(0, 1).SetLoops(-1);
            yield return new WaitForSeconds(1.2f);
        }
    }

    /// <summary>
    /// tips must be a valid _prop index; HighRisersUI calls it with 1 or 4. Step 1 also starts the
    /// hand sequence.
    /// </summary>
    public void SetTips(int tips)
    {
        _isMouse = true;
        _tips = tips;
        _prop[0].SetActive(true);
        _prop[tips].SetActive(true);
        if (_tips == 1)
        {
            StartCoroutine(Hand());
            VoiceManager.Instance.PlayVoices("避开镂空楼层");
        }
        else
        {
            VoiceManager.Instance.PlayVoices("传送门");
        }
    }

    private void OnMouseDown()
    {
        if (_isMouse)
        {
            Singleton<AudioManager>.Instance.PlayEffect("点击", false);
            // Bumps the next button to scale 12 and back to 10 as click feedback.
            _next.DOScale(12, 0.3f).onComplete = () =>
            {
                _next.DOScale(10, 0.3f);
            };
            switch (_tips)
            {
                case 1:
                    _prop[2].SetActive(true);
                    _dialogueBox[0].parent.gameObject.SetActive(false);
                    VoiceManager.Instance.PlayVoices("单个手指点击跳跃一层");
                    break;
                case 2:
                    _prop[3].SetActive(true);
                    _dialogueBox[1].gameObject.SetActive(false);
                    _dialogueBox[2].gameObject.SetActive(false);
                    VoiceManager.Instance.PlayVoices("多个手指点击跳跃多层");
                    break;
                // Final step of the first sequence: it hides the overlay and returns before the
                // increment, so _tips stays at 3 and later clicks only repeat the hide.
                case 3:
                    _prop[0].SetActive(false);
                    _prop[1].transform.parent.gameObject.SetActive(false);
                    return;
                case 4:
                    _prop[5].SetActive(true);
                    VoiceManager.Instance.PlayVoices("向上传送道具");
                    break;
                case 5:
                    _prop[6].SetActive(true);
                    VoiceManager.Instance.PlayVoices("向下传送道具");
                    break;
                case 6:
                    _prop[8].SetActive(true);
                    VoiceManager.Instance.PlayVoices("坍塌楼层");
                    break;
                // Final step of the second sequence; as in case 3, _tips stays at 7.
                case 7:
                    _prop[0].SetActive(false);
                    _prop[1].transform.parent.gameObject.SetActive(false);
                    return;
                default:
                    break;
            }
            // Advances to the next step. For example, 4 becomes 5, so the next click shows
            // _prop[6].
            _tips++;
        }
    }
    // Update is called once per frame
    void Update()
    {

    }
}
