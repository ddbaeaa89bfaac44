/*
 * Counts TheMaskFinish messages over the mask steps in _steps. The first one hides step 0 and
 * shows step 1. The second waits two seconds and loads the next scene through SceneMgr.
 */
using UnityEngine;

public class TheMaskMgr : MonoBehaviour {

    [SerializeField]
    private GameObject[] _steps;

    /// <summary>
    /// Starts at 0. Before each message it equals the index of the active step.
    /// </summary>
    private int _index;
    // Use this for initialization
    void Awake () {
        MessageCenter.AddMsgListener("TheMaskFinish", OnTheMaskFinish);
    }

    private void OnDestroy()
    {
        MessageCenter.RemoveMsgListener("TheMaskFinish", OnTheMaskFinish);
    }

    private void Start()
    {
        VoiceManager.Instance.PlayVoices("让我们帮小朋友们戴上防毒面具吧");
    }

    private void OnTheMaskFinish(MessageEntity me)
    {
        _index++;
        if(_index >= 2)
        {
            UnityEngine.Debug.Log("完成佩戴面罩");
            
            SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(2, () =>
            {
                SceneMgr.Instance.LoadNextScene("火警预警");
            });
        }
        else
        {
            _steps[_index - 1].SetActive(false);
            _steps[_index].SetActive(true);
        }   
		
	}

}
