/*
 * Runs the frying progress bar as a sequence of phases. The "Start" message enables the stove.
 * OpenFire then moves the bar from idle to cooking. Update advances the progress and, at each
 * phase threshold, shows the required fire tip, spawns that phase's seasoning prefab and pauses. A
 * phase finishes once the fire size matches and, if it spawned seasoning, "Fry_NextPhase" has
 * arrived. After the last phase, reaching maxProgress closes the fire and dispatches
 * "STEP_FINISHED".
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Describes one phase: the progress threshold, the exact fire size required, an optional tip
/// sprite, an optional prefab to spawn, an optional message sent on completion, and a marker object
/// placed along the bar.
/// </summary>
[System.Serializable]
public class FryPhaseData
{
    public GameObject obj;
    public GameObject prefSoy;
    public Sprite sprite;
    public int fireSize;
    public float progress;
    public string Message;

}
/// <summary>
/// 煎东西条条进度控制器
/// </summary>
public class Fry_Progress : Singleton<Fry_Progress>
{
    /// <summary>
    /// 图片
    /// </summary>
    public Image img;

    /// <summary>
    /// 最大进度
    /// </summary>
    public float maxProgress;

    /// <summary>
    /// 要等待的操作 物体
    /// </summary>
    public GameObject objTips;
    /// <summary>
    /// 要等待的操作 火苗图标
    /// </summary>
    public Image imgTips;

    /// <summary>
    /// 每个阶段 对应着物体展示 和 火大小的值
    /// </summary>
    public FryPhaseData[] phaseData;

    /// <summary>
    /// 往里面加调料
    /// </summary>
    private bool isAddSoy;

    /// <summary>
    /// 火的大小是对的
    /// </summary>
    private bool isFireRight;

    /// <summary>
    /// Update only advances progress in cooking. FireSize uses disable to hold the bar while it
    /// waits for seasoning.
    /// </summary>
    private enum State
    {
        disable,//被禁用
        idle,//空闲
        cooking,//烹饪
        wait,//等待
        finished//完成
    }
    private State state;

    /// <summary>
    /// 当前的进度
    /// </summary>
    private float curProgress;

    /// <summary>
    /// 走到了第几个播放条
    /// </summary>
    private int index;

    /// <summary>
    /// This is set by the "Start" message, and OpenFire does nothing until then.
    /// </summary>
    public bool _isOpenFire;//燃气灶是否开着
    private bool _isStart;//鸡蛋和粉是否打在锅里
    /// <summary>
    /// This holds the previous cropped bar sprite so that ResetTexture can destroy it when it makes
    /// a new one.
    /// </summary>
    private Sprite lastSprite;//上一次生成的进度条图片
    /// <summary>
    /// The rate at which progress grows, in progress units per second.
    /// </summary>
    public float frySpeed = 1;

    private void Awake()
    {
        MessageCenter.AddMsgListener("Fry_NextPhase", NextPhase);
        MessageCenter.AddMsgListener("Start", OnMakeStart);

    }

    private void OnMakeStart(MessageEntity msgEntity)
    {
        _isOpenFire = true;

        //游戏开始后点击煤气灶开
        GameObject item = GameObject.Find("开关");
        if (item != null)
        {
            Singleton<Finger_Tips>.Instance.ShowFingerClick(item.transform.position);
        }
    }

    // Use this for initialization
    private void Start()
    {
        ResetTexture();
        for (int i = 0; i < phaseData.Length; i++)
        {
            Vector2 objTipsPos = phaseData[i].obj.transform.localPosition;
            // Markers are offset from the bar centre by the threshold fraction minus 0.45, in
            // texture pixels. For example, progress 30, maxProgress 100 and width 400 give
            // (0.3-0.45)*400 = -60.
            objTipsPos.x = (phaseData[i].progress / maxProgress - 0.45f) * img.sprite.texture.width;
            phaseData[i].obj.transform.localPosition = objTipsPos;
        }
        state = State.idle;

    }

    private void OnDestroy()
    {
        MessageCenter.RemoveMsgListener("Fry_NextPhase", NextPhase);
        MessageCenter.RemoveMsgListener("Start", OnMakeStart);

    }

    private void NextPhase(MessageEntity msgEntity)
    {
        // This records that the seasoning was added. If the fire is not right yet, FireSize
        // finishes the phase later.
        isAddSoy = true;
        if (isFireRight)
        {
            FinishedCurPhase();
        }
    }

    // Update is called once per frame
    private void Update()
    {
        switch (state)
        {
            case State.cooking:
                UpdateCooking();
                break;
        }
    }

    private void UpdateCooking()
    {
        curProgress += Time.deltaTime * frySpeed;
        // Progress is clamped so it never passes maxProgress.
        curProgress = curProgress > maxProgress ? maxProgress : curProgress;
        ResetTexture();
        // While phases remain, only the current phase's threshold is checked.
        if (index < phaseData.Length)
        {
            FryPhaseData thisPhase = phaseData[index];
            if (curProgress >= thisPhase.progress)
            {
                Debug.Log("等待进行操作" + thisPhase.fireSize);
                //将要进行的操作进行提示
                if (thisPhase.sprite != null)
                {
                    objTips.SetActive(true);
                    imgTips.sprite = thisPhase.sprite;
                    imgTips.SetNativeSize();
                    //如果火比较大那么点击火往下调
                    if (Singleton<Fry_FireProgress>.Instance.GetFireSize() > thisPhase.fireSize)
                    {
                        Singleton<Finger_Tips>.Instance.ShowFingerClick(new Vector2(3.4f, -1.2f));
                    }
                    else
                    {
                        Singleton<Finger_Tips>.Instance.ShowFingerClick(new Vector2(3.7f, 2.3f));
                        //点击加号加大火
                        VoiceManager.Instance.PlayVoices("点击加号加大火");
                    }
                }
                // The current fire is checked at once, so a phase with no seasoning whose fire
                // already matches finishes here.
                FireSize(Singleton<Fry_FireProgress>.Instance.GetFireSize());

                if (thisPhase.prefSoy != null)
                {
                    Debug.Log("创建" + thisPhase.prefSoy.name);
                    GameObject.Instantiate(thisPhase.prefSoy);
                }

                state = State.wait;
            }
        }
        else
        {
            // All phases are done, so the bar runs to full and then finishes once.
            if (curProgress >= maxProgress)
            {
                Debug.Log("完成");
                state = State.finished;
                MessageCenter.DispatchMessage("CLOSE_FIRE");
                MessageCenter.DispatchMessage("STEP_FINISHED");
                Debug.Log("停止煎东西音效");
                Singleton<AudioManager>.Instance.StopEffect("煎");
            }
        }
    }

    /// <summary>
    /// 是否开启火
    /// </summary>
    public void OpenFire()
    {
        Debug.Log("开火---点击煤气炉音效");
        Singleton<AudioManager>.Instance.PlayEffect("点击煤气炉声音");

        if (!_isOpenFire)
        {
            return;
        }
        // Only an idle bar can start, so repeated presses while cooking are ignored.
        if (state != State.idle)
        {
            return;
        }
        state = State.cooking;
        Singleton<Finger_Tips>.Instance.CloseFinger();
        MessageCenter.DispatchMessage("OPEN_FIRE");
        MessageCenter.DispatchMessage("StartCook");
        if (!_isStart)
        {
            Debug.Log("煎东西音效 ");
            Singleton<AudioManager>.Instance.PlayEffect("煎", true);
        }
    }

    public float GetProgress()
    {
        // Returns the fraction from 0 to 1.
        return curProgress / maxProgress;
    }

    public bool IsWait()
    {
        return state == State.wait ? true : false;
    }

    public void FireSize(float fireSize)
    {
        // This needs a remaining phase. After the last phase, index equals phaseData.Length.
        FryPhaseData thisPhase = phaseData[index];
        // The comparison is exact equality between the given float and the phase's integer size.
        if (fireSize == thisPhase.fireSize)
        {
            isFireRight = true;
            // Progress halts here until seasoning, if any, is confirmed through isAddSoy.
            state = State.disable;
            if (thisPhase.prefSoy == null)
            {
                FinishedCurPhase();
            }
            else if (isAddSoy)
            {
                FinishedCurPhase();
            }
        }
    }

    /// <summary>
    /// Sends the phase's optional message, clears both flags, advances to the next phase, resumes
    /// cooking and hides the tips.
    /// </summary>
    private void FinishedCurPhase()
    {
        if (!string.IsNullOrEmpty(phaseData[index].Message))
        {
            MessageCenter.DispatchMessage(phaseData[index].Message);
        }

        isAddSoy = false;
        isFireRight = false;
        index++;
        state = State.cooking;
        Singleton<Finger_Tips>.Instance.CloseFinger();
        objTips.SetActive(false);
        Debug.Log(index);
    }

    private void ResetTexture()
    {
        // Each cropped sprite shares the original texture, so texture.width is always the full bar
        // width.
        Texture2D texture = img.sprite.texture;
        // For example, width 400 and progress 25 out of 100 give a 100 px crop. The width is kept
        // between 1 and the full width.
        float thisWidth = texture.width * curProgress / maxProgress;
        float thisHeight = texture.height;
        thisWidth = thisWidth <= 0 ? 1 : thisWidth;
        thisWidth = thisWidth >= texture.width ? texture.width : thisWidth;

        Sprite newSprite = Sprite.Create(texture, new Rect(0, 0, thisWidth, thisHeight), new Vector2(0.5f, 0.5f));
        img.sprite = newSprite;
        img.SetNativeSize();
        // The previous generated sprite is destroyed so that a new sprite each frame does not pile
        // up.
        Destroy(lastSprite);
        lastSprite = newSprite;
    }
}
