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
        wait,
        cutting,
        cutOver,
        finished,
        disable,
        cutOverWait
    }

    private Vector2 lastCutPos = Vector2.zero;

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
        ReadyToCut();
    }

    #endregion

    private void Update()
    {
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
            Ray mRay = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit2D mHit2D = Physics2D.Raycast(mRay.origin, mRay.direction);
            if (mHit2D)
            {
                CutPhaseData mC = cutPhaseData[curPhase];
                switch (mC.cutType)
                {
                    case CutType.fromTo:
                        if (mHit2D.collider.gameObject == objWith.gameObject)
                        {
                            Debug.Log("点中" + objWith.gameObject.name);
                            objTouch = objWith;
                            disToObjTouch = Camera.main.ScreenToWorldPoint(Input.mousePosition) - objTouch.transform.position;
                            cutState = (cutState != CutState.cutOverWait) ? CutState.cutting : CutState.cutOver;
                        }
                        break;
                    case CutType.peel:
                        if (mHit2D.collider.gameObject == food.gameObject)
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
        CutPhaseData mC = cutPhaseData[curPhase];
        Vector2 mV2 = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        if (lastCutPos == Vector2.zero)
        {
            lastCutPos = mV2;
        }
        Vector2 mV22 = mV2 - lastCutPos;
        lastCutPos = mV2;

        switch (mC.cutDirection)
        {
            case CutDirection.leftRight:
                Vector2 mV21 = objTouch.transform.position;
                mV21.x = mV2.x - disToObjTouch.x;
                objWith.transform.position = mV21;
                Vector2 mV23 = mC.knifePos + (Vector2)transform.position;
                if (Mathf.Abs((mV21 - mV23).x) >= mC.cutRange)
                {
                    disToObjTouch = Camera.main.ScreenToWorldPoint(Input.mousePosition) - objTouch.transform.position;
                }
                else
                {
                    cutLength += Mathf.Abs(mV22.x);
                }
                break;
            case CutDirection.upDown:
                Vector2 mV215 = objWith.transform.position;
                mV215.y = mV2.y - disToObjTouch.y;
                objWith.transform.position = mV215;
                Vector2 mV233 = mC.knifePos + (Vector2)transform.position;
                if (Mathf.Abs((mV215 - mV233).y) >= mC.cutRange)
                {
                    disToObjTouch = Camera.main.ScreenToWorldPoint(Input.mousePosition) - objTouch.transform.position;
                }
                else
                {
                    cutLength += Mathf.Abs(mV22.y);
                }
                break;
            case CutDirection.up:
                Vector2 mV211 = objTouch.transform.position;
                if (mV22.y > 0)
                {
                    mV211.y = mV2.y - disToObjTouch.y;
                    objWith.transform.position = mV211;
                    cutLength += Mathf.Abs(mV22.y);
                }
                else
                {
                    IsOutControlArea();
                }
                break;
            case CutDirection.down:
                Vector2 mV212 = objTouch.transform.position;
                if (mV22.y < 0)
                {
                    mV212.y = mV2.y - disToObjTouch.y;
                    objWith.transform.position = mV212;
                    cutLength += Mathf.Abs(mV22.y);

                }
                else
                {
                    IsOutControlArea();
                }
                break;
            case CutDirection.left:
                Vector2 mV213 = objTouch.transform.position;
                if (mV22.x < 0)
                {
                    mV213.x = mV2.x - disToObjTouch.x;
                    objWith.transform.position = mV213;
                    cutLength += Mathf.Abs(mV22.x);

                }
                else
                {
                    IsOutControlArea();
                }
                break;
            case CutDirection.right:
                Vector2 mV214 = objTouch.transform.position;
                if (mV22.x > 0)
                {
                    mV214.x = mV2.x - disToObjTouch.x;
                    objWith.transform.position = mV214;
                    cutLength += Mathf.Abs(mV22.x);

                }
                else
                {
                    IsOutControlArea();
                }
                break;
            case CutDirection.unlimited:
                break;
            case CutDirection.LeftUpToRightDown:
                Vector2 mV21616 = objTouch.transform.position;
                if (mV22.x > 0 && mV22.y<0)
                {
                    mV21616.x = mV2.x - disToObjTouch.x;
                    mV21616.y = mV2.y - disToObjTouch.y;
                    objWith.transform.position = mV21616;
                    cutLength += mV22.magnitude;

                }
                else
                {
                    IsOutControlArea();
                }
                break;
            case CutDirection.RightUpToLeftDown:
                Vector2 mV2104 = objTouch.transform.position;
                if (mV22.x < 0 && mV22.y < 0)
                {
                    mV2104.x = mV2.x - disToObjTouch.x;
                    mV2104.y = mV2.y - disToObjTouch.y;
                    objWith.transform.position = mV2104;
                    cutLength += mV22.magnitude;
                }
                else
                {
                    IsOutControlArea();
                }
                break;
        }

        cutLength = cutLength >= mC.cutLength ? mC.cutLength : cutLength;
        if (mC.cutDirection != CutDirection.unlimited)
        {
            DragonBones.AnimationState mSt = food.animation.Play(mC.cutAnimationName, 1);
            float mFloat = (cutLength / mC.cutLength) * mSt.totalTime;
            food.animation.GotoAndStopByTime(mC.cutAnimationName, mFloat);
        }
        else
        {
            Vector2 mV215 = (mV2 - (mC.knifePos + (Vector2)transform.position));
            if (mV215.x < 0)
            {
                float mFloata = Mathf.Atan(mV215.y / mV215.x) * 180 / Mathf.PI;
                mFloata = mFloata < -45 ? -45 : mFloata;
                mFloata = mFloata > 45 ? 45 : mFloata;
                mFloata = mFloata - 45;
                float mFloatad = Mathf.Abs(mFloata / 90);
                DragonBones.AnimationState mSt = food.animation.Play(mC.cutAnimationName, 1);
                float mFloat2 = mFloatad * mSt.totalTime;
                food.animation.GotoAndStopByTime(mC.cutAnimationName, mFloat2);
                cutLength += Mathf.Abs(mV22.y);
            }
            else
            {
                IsOutControlArea();
            }


        }

        if (Input.GetMouseButtonUp(0))
        {
            lastCutPos = Vector2.zero;
            cutState = CutState.wait;
        }

        if (cutLength >= mC.cutLength)
        {
            Debug.Log("切完");
            Singleton<Tips_Touch>.Instance.Close();
            switch (mC.cutType)
            {
                case CutType.fromTo:
                    break;
                case CutType.peel:
                    break;
            }
            cutLength = 0;

            food.AddEventListener(EventObject.COMPLETE, FinishedAnimation);
            food.animation.Play(mC.cutOverAnimationName, 1);

            cutState = CutState.cutOver;
        }
    }

    public void UpdateKnife()
    {
        CutPhaseData mC = cutPhaseData[curPhase];
        Vector2 mV2 = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        if (lastCutPos == Vector2.zero)
        {
            lastCutPos = mV2;
        }
        Vector2 mV22 = mV2 - lastCutPos;
        lastCutPos = mV2;
        switch (mC.cutDirection)
        {
            case CutDirection.leftRight:
                Vector2 mV21 = objTouch.transform.position;
                mV21.x = mV2.x - disToObjTouch.x;
                objWith.transform.position = mV21;
                Vector2 mV23 = mC.knifePos + (Vector2)transform.position;
                if (Mathf.Abs((mV21 - mV23).x) >= mC.cutRange)
                {
                    disToObjTouch = Camera.main.ScreenToWorldPoint(Input.mousePosition) - objTouch.transform.position;
                }
                else
                {
                }
                break;
            case CutDirection.upDown:
                Vector2 mV215 = objWith.transform.position;
                mV215.y = mV2.y - disToObjTouch.y;
                objWith.transform.position = mV215;
                Vector2 mV233 = mC.knifePos + (Vector2)transform.position;
                if (Mathf.Abs((mV215 - mV233).y) >= mC.cutRange)
                {
                    disToObjTouch = Camera.main.ScreenToWorldPoint(Input.mousePosition) - objTouch.transform.position;
                }
                else
                {
                }
                break;
            case CutDirection.up:
                Vector2 mV211 = objTouch.transform.position;
                if (mV22.y > 0)
                {
                    mV211.y = mV2.y - disToObjTouch.y;
                    objWith.transform.position = mV211;

                }
                else
                {
                    IsOutControlArea();
                }
                break;
            case CutDirection.down:
                Vector2 mV212 = objTouch.transform.position;
                if (mV22.y < 0)
                {
                    mV212.y = mV2.y - disToObjTouch.y;
                    objWith.transform.position = mV212;

                }
                else
                {
                    IsOutControlArea();
                }
                break;
            case CutDirection.left:
                Vector2 mV213 = objTouch.transform.position;
                if (mV22.x < 0)
                {
                    mV213.x = mV2.x - disToObjTouch.x;
                    objWith.transform.position = mV213;

                }
                else
                {
                    IsOutControlArea();
                }
                break;
            case CutDirection.right:
                Vector2 mV214 = objTouch.transform.position;
                if (mV22.x > 0)
                {
                    mV214.x = mV2.x - disToObjTouch.x;
                    objWith.transform.position = mV214;
                }
                else
                {
                    IsOutControlArea();
                }
                break;
            case CutDirection.unlimited:
                break;
            case CutDirection.LeftUpToRightDown:
                Vector2 mV2161 = objTouch.transform.position;
                if (mV22.x > 0 && mV22.y<0)
                {
                    mV2161.x = mV2.x - disToObjTouch.x;
                    mV2161.y = mV2.y - disToObjTouch.y;
                    objWith.transform.position = mV2161;
                }
                else
                {
                    IsOutControlArea();
                }
                break;
            case CutDirection.RightUpToLeftDown:
                Vector2 mV21697 = objTouch.transform.position;
                if (mV22.x < 0 && mV22.y < 0)
                {
                    mV21697.x = mV2.x - disToObjTouch.x;
                    mV21697.y = mV2.y - disToObjTouch.y;
                    objWith.transform.position = mV21697;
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
        disToObjTouch = Camera.main.ScreenToWorldPoint(Input.mousePosition) - objTouch.transform.position;
        Ray mRay = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit2D mHit2D = Physics2D.Raycast(mRay.origin, mRay.direction);
        if (mHit2D)
        {
            if (mHit2D.collider.gameObject != objTouch)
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

    public void ReadyToCut()
    {
        CutPhaseData mC = cutPhaseData[curPhase];
        if(objWith != null)
        {
            objWith.SetActive(false);
        }
        objWith = mC.objWith;
        objWith.SetActive(true);
        objWith.transform.localRotation = Quaternion.Euler(mC.knifeAngle);
        objWith.transform.localPosition = mC.knifePos;
        //设置对应的碰撞尺寸
        switch (mC.cutType)
        {
            case CutType.fromTo:
                food.transform.GetComponent<BoxCollider2D>().enabled = false;
                break;
            case CutType.peel:
                food.transform.GetComponent<BoxCollider2D>().enabled = true;
                break;
        }
        switch (mC.cutDirection)
        {
            case CutDirection.upDown:
                Vector2 mV2 = mC.knifePos + (Vector2)transform.position;
                break;
            case CutDirection.leftRight:
                Vector2 mV212 = mC.knifePos + (Vector2)transform.position;
                break;
            case CutDirection.up:
                Vector2 mV22 = mC.knifePos + (Vector2)transform.position;
                Singleton<Tips_Touch>.Instance.Show(mV22, MoveType.up);
                break;
            case CutDirection.down:
                Vector2 mV23 = mC.knifePos + (Vector2)transform.position;
                Singleton<Tips_Touch>.Instance.Show(mV23, MoveType.down);
                break;
            case CutDirection.left:
                Vector2 mV24 = mC.knifePos + (Vector2)transform.position;
                Singleton<Tips_Touch>.Instance.Show(mV24, MoveType.left);
                break;
            case CutDirection.right:
                Vector2 mV25 = mC.knifePos + (Vector2)transform.position;
                Singleton<Tips_Touch>.Instance.Show(mV25, MoveType.right);
                break;
            case CutDirection.unlimited:
                Vector2 mV26 = mC.knifePos + (Vector2)transform.position + Vector2.left * 2;
                Singleton<Tips_Touch>.Instance.ShowClick(mV26);
                break;
            case CutDirection.LeftUpToRightDown:
                Vector2 mV221616 = mC.knifePos + (Vector2)transform.position;
                Singleton<Tips_Touch>.Instance.Show(mV221616, MoveType.LeftUpToRightDown);
                break;
            case CutDirection.RightUpToLeftDown:
                Vector2 mV2216976 = mC.knifePos + (Vector2)transform.position;
                Singleton<Tips_Touch>.Instance.Show(mV2216976, MoveType.RightUpToLeftDown);
                break;
        }
        lastCutPos = Vector2.zero;
        cutState = CutState.wait;
    }

    public void FinishedCut()
    {
        DestroyObject(this.gameObject);
    }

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
