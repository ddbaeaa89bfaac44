/*
 * Runs a multi-phase cutting minigame. Each CutPhaseData entry supplies a tool object (objWith)
 * with its pose, a cut type and direction, a required cut length, and the animations to scrub and
 * then play. ReadyToCut sets up the current phase and waits for a press on the tool (fromTo) or
 * the food (peel). Dragging in the allowed direction then moves the tool and adds to cutLength,
 * which scrubs the cut animation in proportion. At the required length the cut-over animation
 * plays while the tool can still be dragged. That animation's COMPLETE event moves on to the next
 * phase, or dispatches FINISH_STEP after the last one. The phases share cutState, lastCutPos,
 * disToObjTouch and cutLength.
 */
using UnityEngine;
using DragonBones;

public class CutFood : MonoBehaviour //可切食物以及工具类
{

    /// <summary>
    /// 准备好开始事件
    /// </summary>
    public string readyNotifyEvent;

    /// <summary>
    /// 消失事件
    /// </summary>
    public string disappearNotifyEvent;

    /// <summary>
    /// 通知事件
    /// </summary>
    public string postNotifyEvent;

    /// <summary>
    /// 食物骨骼
    /// </summary>
    public DragonBones.UnityArmatureComponent food;

    /// <summary>
    /// 切食物信息
    /// </summary>
    public CutPhaseData[] cutPhaseData;

    /// <summary>
    /// 是否是保鲜膜
    /// </summary>
    public bool isSave;

    /// <summary>
    /// 当前切制阶段
    /// </summary>
    private int curPhase = 0;
    /// <summary>
    /// 刀切了的距离
    /// </summary>
    private float cutLength = 0;

    /// <summary>
    /// 触摸对象
    /// </summary>
    private GameObject objTouch;

    /// <summary>
    /// 空间对象
    /// </summary>
    private GameObject objWith;

    /// <summary>
    /// 距离点击的对象
    /// </summary>
    private Vector2 disToObjTouch = Vector2.zero;

    /// <summary>
    /// 转换状态
    /// </summary>
    enum CutState
    {
        /// <summary>
        /// Waiting for a press while the current phase's cut is not yet complete.
        /// </summary>
        wait,
        /// <summary>
        /// Dragging counts toward cutLength and scrubs the cut animation.
        /// </summary>
        cutting,
        /// <summary>
        /// The phase's cut is complete; the tool can still be dragged but adds no length, while the
        /// cut-over animation plays.
        /// </summary>
        cutOver,
        finished,
        disable,
        /// <summary>
        /// Like wait, but a new press resumes cutOver instead of cutting, because this phase's
        /// length was already reached.
        /// </summary>
        cutOverWait
    }

    /// <summary>
    /// Vector2.zero is a "no previous sample" marker: the first frame of a drag stores the cursor
    /// here, so that frame's movement delta is zero instead of a jump from an old position.
    /// </summary>
    private Vector2 lastCutPos = Vector2.zero;

    /// <summary>
    /// Starts disabled, so Update does nothing until Start calls Init.
    /// </summary>
    private CutState cutState = CutState.disable;

    #region UNITY_FUNC
    private void Awake()
    {
        
    }

    private void OnDestroy()
    {
    }

    // Use this for initialization
    void Start()
    {
        Init();
    }

    public void Init()
    {
        // Init only readies the current phase; calling it again puts the tool back to curPhase's
        // start pose and returns to wait, while keeping any accumulated cutLength.
        ReadyToCut();
    }

    #endregion

    private void Update()
    {
        // wait and cutOverWait share the same press detection; finished and disable do nothing
        // each frame.
        switch (cutState)
        {
            case CutState.wait:
            case CutState.cutOverWait:
                UpdateWait();
                break;
            case CutState.cutting:
                UpdateCutting();
                break;
            case CutState.cutOver:
                UpdateKnife();
                break;
            case CutState.finished:
                break;
        }
    }
    void UpdateWait()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            // Unbounded raycast with no layer mask; the first collider hit must be the tool or the
            // food exactly.
            RaycastHit2D hit2D = Physics2D.Raycast(ray.origin, ray.direction);
            if (hit2D)
            {
                // cutType picks what must be pressed: fromTo needs the tool, and peel needs the
                // food, whose BoxCollider2D ReadyToCut enables only for peel phases.
                CutPhaseData phaseData = cutPhaseData[curPhase];
                switch (phaseData.cutType)
                {
                    case CutType.fromTo:
                        if (hit2D.collider.gameObject == objWith.gameObject)
                        {
                            Debug.Log("点中" + objWith.gameObject.name);
                            objTouch = objWith;
                            // The grab offset is stored so the tool keeps its position relative to
                            // the cursor instead of snapping to it.
                            disToObjTouch = Camera.main.ScreenToWorldPoint(Input.mousePosition) - objTouch.transform.position;
                            // Resumes cutting, or, if this phase already reached its length
                            // (cutOverWait), resumes the cut-over dragging.
                            cutState = (cutState != CutState.cutOverWait) ? CutState.cutting : CutState.cutOver;
                        }
                        break;
                    case CutType.peel:
                        if (hit2D.collider.gameObject == food.gameObject)
                        {
                            Debug.Log("点中" + food.gameObject.name);
                            objTouch = food.gameObject;
                            disToObjTouch = Camera.main.ScreenToWorldPoint(Input.mousePosition) - objTouch.transform.position;
                            cutState = (cutState != CutState.cutOverWait) ? CutState.cutting : CutState.cutOver;
                        }
                        break;
                }


            }
        }
    }

    void UpdateCutting()
    {
        CutPhaseData phaseData = cutPhaseData[curPhase];
        Vector2 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        if (lastCutPos == Vector2.zero)
        {
            lastCutPos = mousePos;
        }
        // Per-frame cursor movement in world units, used to test direction and to grow cutLength.
        Vector2 moveDelta = mousePos - lastCutPos;
        lastCutPos = mousePos;

        switch (phaseData.cutDirection)
        {
            // Two-way horizontal cut: the tool follows the cursor on x only. Movement in either
            // direction counts while the tool is within cutRange of the knife origin (phase
            // knifePos offset by this object's position). Beyond that range no length is added and
            // the grab offset is recomputed.
            case CutDirection.leftRight:
                Vector2 leftRightPos = objTouch.transform.position;
                leftRightPos.x = mousePos.x - disToObjTouch.x;
                objWith.transform.position = leftRightPos;
                Vector2 leftRightOrigin = phaseData.knifePos + (Vector2)transform.position;
                if (Mathf.Abs((leftRightPos - leftRightOrigin).x) >= phaseData.cutRange)
                {
                    disToObjTouch = Camera.main.ScreenToWorldPoint(Input.mousePosition) - objTouch.transform.position;
                }
                else
                {
                    cutLength += Mathf.Abs(moveDelta.x);
                }
                break;
            case CutDirection.upDown:
                // Unlike the other cases, this starts from objWith's own position, not objTouch's,
                // so y follows the cursor and x stays where the tool is.
                Vector2 upDownPos = objWith.transform.position;
                upDownPos.y = mousePos.y - disToObjTouch.y;
                objWith.transform.position = upDownPos;
                Vector2 upDownOrigin = phaseData.knifePos + (Vector2)transform.position;
                if (Mathf.Abs((upDownPos - upDownOrigin).y) >= phaseData.cutRange)
                {
                    disToObjTouch = Camera.main.ScreenToWorldPoint(Input.mousePosition) - objTouch.transform.position;
                }
                else
                {
                    cutLength += Mathf.Abs(moveDelta.y);
                }
                break;
            // One-way cases: the tool moves and length grows only on frames whose movement has the
            // permitted sign. Any other frame goes to IsOutControlArea, which ends the drag if the
            // cursor has left objTouch. For example, if cutLength is 3 and the drag moves 0.5 up
            // per frame, the cut completes after 6 frames, and the animation sits halfway after
            // frame 3.
            case CutDirection.up:
                Vector2 upPos = objTouch.transform.position;
                if (moveDelta.y > 0)
                {
                    upPos.y = mousePos.y - disToObjTouch.y;
                    objWith.transform.position = upPos;
                    cutLength += Mathf.Abs(moveDelta.y);
                }
                else
                {
                    IsOutControlArea();
                }
                break;
            case CutDirection.down:
                Vector2 downPos = objTouch.transform.position;
                if (moveDelta.y < 0)
                {
                    downPos.y = mousePos.y - disToObjTouch.y;
                    objWith.transform.position = downPos;
                    cutLength += Mathf.Abs(moveDelta.y);

                }
                else
                {
                    IsOutControlArea();
                }
                break;
            case CutDirection.left:
                Vector2 leftPos = objTouch.transform.position;
                if (moveDelta.x < 0)
                {
                    leftPos.x = mousePos.x - disToObjTouch.x;
                    objWith.transform.position = leftPos;
                    cutLength += Mathf.Abs(moveDelta.x);

                }
                else
                {
                    IsOutControlArea();
                }
                break;
            case CutDirection.right:
                Vector2 rightPos = objTouch.transform.position;
                if (moveDelta.x > 0)
                {
                    rightPos.x = mousePos.x - disToObjTouch.x;
                    objWith.transform.position = rightPos;
                    cutLength += Mathf.Abs(moveDelta.x);

                }
                else
                {
                    IsOutControlArea();
                }
                break;
            // No tool movement here; the angle-based branch below handles this direction.
            case CutDirection.unlimited:
                break;
            // Diagonal cases need both components to have the right sign and add the full movement
            // length; for example, a delta of (0.3, -0.4) adds 0.5.
            case CutDirection.LeftUpToRightDown:
                Vector2 leftUpToRightDownPos = objTouch.transform.position;
                if (moveDelta.x > 0 && moveDelta.y<0)
                {
                    leftUpToRightDownPos.x = mousePos.x - disToObjTouch.x;
                    leftUpToRightDownPos.y = mousePos.y - disToObjTouch.y;
                    objWith.transform.position = leftUpToRightDownPos;
                    cutLength += moveDelta.magnitude;

                }
                else
                {
                    IsOutControlArea();
                }
                break;
            case CutDirection.RightUpToLeftDown:
                Vector2 rightUpToLeftDownPos = objTouch.transform.position;
                if (moveDelta.x < 0 && moveDelta.y < 0)
                {
                    rightUpToLeftDownPos.x = mousePos.x - disToObjTouch.x;
                    rightUpToLeftDownPos.y = mousePos.y - disToObjTouch.y;
                    objWith.transform.position = rightUpToLeftDownPos;
                    cutLength += moveDelta.magnitude;
                }
                else
                {
                    IsOutControlArea();
                }
                break;
        }

        // Clamped so the scrub progress below never exceeds 1.
        cutLength = cutLength >= phaseData.cutLength ? phaseData.cutLength : cutLength;
        if (phaseData.cutDirection != CutDirection.unlimited)
        {
            // Play is called only to get the AnimationState's totalTime; the animation is then
            // frozen at the matching fraction of it.
            DragonBones.AnimationState animState = food.animation.Play(phaseData.cutAnimationName, 1);
            float time = (cutLength / phaseData.cutLength) * animState.totalTime;
            food.animation.GotoAndStopByTime(phaseData.cutAnimationName, time);
        }
        else
        {
            // For the unlimited direction, progress comes from the cursor's angle when it is left
            // of the knife origin. Tracing: a vector of (-1, 1) gives atan(-1) = -45°, shifted to
            // -90°, so progress is 1. A vector of (-1, 0) gives 0° shifted to -45°, so progress is
            // 0.5. A vector of (-1, -1) gives 45° shifted to 0°, so progress is 0.
            Vector2 knifeToMouse = (mousePos - (phaseData.knifePos + (Vector2)transform.position));
            if (knifeToMouse.x < 0)
            {
                float angle = Mathf.Atan(knifeToMouse.y / knifeToMouse.x) * Mathf.Rad2Deg;
                angle = angle < -45 ? -45 : angle;
                angle = angle > 45 ? 45 : angle;
                angle = angle - 45;
                float angleProgress = Mathf.Abs(angle / 90);
                DragonBones.AnimationState animState = food.animation.Play(phaseData.cutAnimationName, 1);
                float time = angleProgress * animState.totalTime;
                food.animation.GotoAndStopByTime(phaseData.cutAnimationName, time);
                // Length is added after the clamp above, so in this mode it can pass
                // phaseData.cutLength before the completion check.
                cutLength += Mathf.Abs(moveDelta.y);
            }
            else
            {
                IsOutControlArea();
            }


        }

        // Releasing keeps cutLength, so a cut can be finished over several separate drags.
        if (Input.GetMouseButtonUp(0))
        {
            lastCutPos = Vector2.zero;
            cutState = CutState.wait;
        }

        // This check runs after the release check, so reaching the length on the release frame
        // still goes to cutOver.
        if (cutLength >= phaseData.cutLength)
        {
            Debug.Log("切完");
            Singleton<Tips_Touch>.Instance.Close();
            switch (phaseData.cutType)
            {
                case CutType.fromTo:
                    break;
                case CutType.peel:
                    break;
            }
            // Reset here so the next phase starts counting from zero.
            cutLength = 0;

            // The listener is added before the cut-over animation starts, so FinishedAnimation
            // runs when that animation completes.
            food.AddEventListener(EventObject.COMPLETE, FinishedAnimation);
            food.animation.Play(phaseData.cutOverAnimationName, 1);

            cutState = CutState.cutOver;
        }
    }

    /// <summary>
    /// Uses the same movement rules as UpdateCutting, so the tool stays draggable while the
    /// cut-over animation plays. It adds no length and does no scrubbing. Releasing goes to
    /// cutOverWait, so a new press comes back here instead of restarting the cut.
    /// </summary>
    public void UpdateKnife()
    {
        CutPhaseData phaseData = cutPhaseData[curPhase];
        Vector2 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        if (lastCutPos == Vector2.zero)
        {
            lastCutPos = mousePos;
        }
        Vector2 moveDelta = mousePos - lastCutPos;
        lastCutPos = mousePos;
        switch (phaseData.cutDirection)
        {
            case CutDirection.leftRight:
                Vector2 leftRightPos = objTouch.transform.position;
                leftRightPos.x = mousePos.x - disToObjTouch.x;
                objWith.transform.position = leftRightPos;
                Vector2 leftRightOrigin = phaseData.knifePos + (Vector2)transform.position;
                if (Mathf.Abs((leftRightPos - leftRightOrigin).x) >= phaseData.cutRange)
                {
                    disToObjTouch = Camera.main.ScreenToWorldPoint(Input.mousePosition) - objTouch.transform.position;
                }
                else
                {
                }
                break;
            case CutDirection.upDown:
                Vector2 upDownPos = objWith.transform.position;
                upDownPos.y = mousePos.y - disToObjTouch.y;
                objWith.transform.position = upDownPos;
                Vector2 upDownOrigin = phaseData.knifePos + (Vector2)transform.position;
                if (Mathf.Abs((upDownPos - upDownOrigin).y) >= phaseData.cutRange)
                {
                    disToObjTouch = Camera.main.ScreenToWorldPoint(Input.mousePosition) - objTouch.transform.position;
                }
                else
                {
                }
                break;
            case CutDirection.up:
                Vector2 upPos = objTouch.transform.position;
                if (moveDelta.y > 0)
                {
                    upPos.y = mousePos.y - disToObjTouch.y;
                    objWith.transform.position = upPos;

                }
                else
                {
                    IsOutControlArea();
                }
                break;
            case CutDirection.down:
                Vector2 downPos = objTouch.transform.position;
                if (moveDelta.y < 0)
                {
                    downPos.y = mousePos.y - disToObjTouch.y;
                    objWith.transform.position = downPos;

                }
                else
                {
                    IsOutControlArea();
                }
                break;
            case CutDirection.left:
                Vector2 leftPos = objTouch.transform.position;
                if (moveDelta.x < 0)
                {
                    leftPos.x = mousePos.x - disToObjTouch.x;
                    objWith.transform.position = leftPos;

                }
                else
                {
                    IsOutControlArea();
                }
                break;
            case CutDirection.right:
                Vector2 rightPos = objTouch.transform.position;
                if (moveDelta.x > 0)
                {
                    rightPos.x = mousePos.x - disToObjTouch.x;
                    objWith.transform.position = rightPos;
                }
                else
                {
                    IsOutControlArea();
                }
                break;
            case CutDirection.unlimited:
                break;
            case CutDirection.LeftUpToRightDown:
                Vector2 leftUpToRightDownPos = objTouch.transform.position;
                if (moveDelta.x > 0 && moveDelta.y<0)
                {
                    leftUpToRightDownPos.x = mousePos.x - disToObjTouch.x;
                    leftUpToRightDownPos.y = mousePos.y - disToObjTouch.y;
                    objWith.transform.position = leftUpToRightDownPos;
                }
                else
                {
                    IsOutControlArea();
                }
                break;
            case CutDirection.RightUpToLeftDown:
                Vector2 rightUpToLeftDownPos = objTouch.transform.position;
                if (moveDelta.x < 0 && moveDelta.y < 0)
                {
                    rightUpToLeftDownPos.x = mousePos.x - disToObjTouch.x;
                    rightUpToLeftDownPos.y = mousePos.y - disToObjTouch.y;
                    objWith.transform.position = rightUpToLeftDownPos;
                }
                else
                {
                    IsOutControlArea();
                }
                break;
        }

        if (Input.GetMouseButtonUp(0))
        {
            lastCutPos = Vector2.zero;
            cutState = CutState.cutOverWait;
        }
    }

    public void IsOutControlArea()//如果松手的时候刀在空中，那么继续上一次切腿
    {
        // The grab offset is recomputed first, so if the drag continues the tool does not jump on
        // the next valid move.
        disToObjTouch = Camera.main.ScreenToWorldPoint(Input.mousePosition) - objTouch.transform.position;
        // The drag ends only when the cursor is no longer over objTouch or is over nothing; it
        // then drops to wait, or to cutOverWait during cutOver.
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit2D hit2D = Physics2D.Raycast(ray.origin, ray.direction);
        if (hit2D)
        {
            if (hit2D.collider.gameObject != objTouch)
            {
                //刀是要在食材上面切才行的
                lastCutPos = Vector2.zero;
                cutState = (cutState != CutState.cutOver) ? CutState.wait : CutState.cutOverWait;
            }
        }
        else
        {
            //刀是要在食材上面切才行的
            lastCutPos = Vector2.zero;
            cutState = (cutState != CutState.cutOver) ? CutState.wait : CutState.cutOverWait;
        }
    }

    /// <summary>
    /// Needs curPhase to index cutPhaseData and the phase's objWith to be set. Hides the previous
    /// phase's tool and shows this phase's tool with its local pose. The food collider is enabled
    /// only for peel, so fromTo phases can only be started from the tool. A touch tip is shown at
    /// the knife origin in world space for one-way and diagonal directions; unlimited gets a click
    /// tip 2 units to its left, and upDown and leftRight get none.
    /// </summary>
    public void ReadyToCut()
    {
        CutPhaseData phaseData = cutPhaseData[curPhase];
        if(objWith != null)
        {
            objWith.SetActive(false);
        }
        objWith = phaseData.objWith;
        objWith.SetActive(true);
        objWith.transform.localRotation = Quaternion.Euler(phaseData.knifeAngle);
        objWith.transform.localPosition = phaseData.knifePos;
        //设置对应的碰撞尺寸
        switch (phaseData.cutType)
        {
            case CutType.fromTo:
                food.transform.GetComponent<BoxCollider2D>().enabled = false;
                break;
            case CutType.peel:
                food.transform.GetComponent<BoxCollider2D>().enabled = true;
                break;
        }
        switch (phaseData.cutDirection)
        {
            case CutDirection.upDown:
                break;
            case CutDirection.leftRight:
                break;
            case CutDirection.up:
                Singleton<Tips_Touch>.Instance.Show(phaseData.knifePos + (Vector2)transform.position, MoveType.up);
                break;
            case CutDirection.down:
                Singleton<Tips_Touch>.Instance.Show(phaseData.knifePos + (Vector2)transform.position, MoveType.down);
                break;
            case CutDirection.left:
                Singleton<Tips_Touch>.Instance.Show(phaseData.knifePos + (Vector2)transform.position, MoveType.left);
                break;
            case CutDirection.right:
                Singleton<Tips_Touch>.Instance.Show(phaseData.knifePos + (Vector2)transform.position, MoveType.right);
                break;
            case CutDirection.unlimited:
                Singleton<Tips_Touch>.Instance.ShowClick(phaseData.knifePos + (Vector2)transform.position + Vector2.left * 2);
                break;
            case CutDirection.LeftUpToRightDown:
                Singleton<Tips_Touch>.Instance.Show(phaseData.knifePos + (Vector2)transform.position, MoveType.LeftUpToRightDown);
                break;
            case CutDirection.RightUpToLeftDown:
                Singleton<Tips_Touch>.Instance.Show(phaseData.knifePos + (Vector2)transform.position, MoveType.RightUpToLeftDown);
                break;
        }
        // Clears the old cursor sample and waits for a new press.
        lastCutPos = Vector2.zero;
        cutState = CutState.wait;
    }

    public void FinishedCut()
    {
        DestroyObject(this.gameObject);
    }

    /// <summary>
    /// Runs once per phase: the listener is removed on COMPLETE, so the next phase's cut-over
    /// animation registers it again. With two phases, the first completion moves curPhase to 1 and
    /// readies phase 1; the second moves it to 2, which equals Length, so FINISH_STEP is sent with
    /// postNotifyEvent and empty arguments, the tool is hidden and the state becomes finished.
    /// </summary>
    private void FinishedAnimation(string type, EventObject eventObj)
    {
        switch (type)
        {
            case EventObject.COMPLETE:
                Debug.Log("完成");
                Debug.Log("切东西音效");
                Singleton<AudioManager>.Instance.PlayEffect("切", false);
                food.RemoveEventListener(EventObject.COMPLETE, FinishedAnimation);
                curPhase++;
                Debug.Log("curPhase===" + curPhase);
                if (curPhase >= cutPhaseData.Length)
                {
                    Debug.Log("全部切完");
                    MessageCenter.DispatchMessage("FINISH_STEP", new MessageEntity(postNotifyEvent, new object[] { }));
                    curPhase = cutPhaseData.Length;
                    cutState = CutState.finished;
                    objWith.SetActive(false);
                }
                else
                {
                    ReadyToCut();
                }
                break;
        }
    }


}
