/*
 * One draggable piece in the sandwich-folding stage, ordered by FoldSandwichMgr. On "SIGN_FOOD",
 * only the manager's current piece marks itself and shows a tap hint. Its hit target is the
 * manager's objSet for that piece, and other pieces get null. Dropped on the target, it enters the
 * wait state, and UpdateWait slides it onto the target. On arrival it calls NextFood, turns its
 * collider off and disables itself. Its sorting order is raised while held or released and
 * restored when idle or placed.
 */
using UnityEngine;

// 铲具或食材 折叠三明治的场景脚本
public class FoldSandwichFood : Common_Item
{
    /// <summary>
    /// Set while this piece is the current one with its hint showing. Cleared on arrival.
    /// </summary>
    bool isSign;
    /// <summary>
    /// Base sorting order from Start. It is +2 while held, +1 after release or a drop on the
    /// target, and restored on Idle or arrival.
    /// </summary>
    int originOrder;

    private void Awake()
    {
        MessageCenter.AddMsgListener("SIGN_FOOD", OnSignFood);
    }

    private void OnDestroy()
    {
        MessageCenter.RemoveMsgListener("SIGN_FOOD", OnSignFood);
    }

    void Start()
    {
        // 初始化
        originPos = transform.position;
        state = State.idle;
        originOrder = GetComponent<SpriteRenderer>().sortingOrder;
    }

    private void OnSignFood(MessageEntity me)
    {
        if (Singleton<FoldSandwichMgr>.Instance.IsRight(gameObject) != null)
        {
            isSign = true;
            Singleton<Tips_Touch>.Instance.ShowClick(transform.position);
        }
    }

    // 碰触到目标回调
    public override void OnHitEnter(Collider2D collision)
    {
        // IsRight returns null for every piece but the current one, so only that piece gets a drop
        // target.
        objHit = Singleton<FoldSandwichMgr>.Instance.IsRight(gameObject);
    }

    // 离开目标回调
    public override void OnHitExit(Collider2D collision)
    {
        objHit = null;
    }

    // 触屏 点击物体回调
    public override void TouchDown()
    {
        base.TouchDown();
        GetComponent<SpriteRenderer>().sortingOrder = originOrder + 2;
        if(isSign)
        {
            Singleton<Tips_Touch>.Instance.Close();
            // The manager answers by showing a hint at this piece's target point.
            MessageCenter.DispatchMessage("TOUCH_SANDWICH_FOOD", new MessageEntity(null, new object[] { gameObject }));
        }
    }

    protected override void UpdateIdle()
    {
        // 自动触屏
        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            // Only a ray hit on objTouch calls TouchDown.
            RaycastHit2D hit2D = Physics2D.Raycast(ray.origin, ray.direction, 1, mask);
            if (hit2D && hit2D.collider.gameObject == objTouch)
            {
                Debug.Log("点中" + hit2D.collider.gameObject.name);
                TouchDown();
            }
        }
    }

    public override void TouchUpOnHit()
    {
        state = State.wait;

        GetComponent<SpriteRenderer>().sortingOrder = originOrder + 1;

        if (isSign)
        {
            Singleton<Tips_Touch>.Instance.Close();
        }
    }

    // 触屏 松开触屏回调
    public override void TouchUp()
    {
        base.TouchUp();
        GetComponent<SpriteRenderer>().sortingOrder = originOrder + 1;
        if (isSign)
        {
            Singleton<Tips_Touch>.Instance.ShowClick(originPos);
        }
    }

    public override void Idle()
    {
        base.Idle();
        GetComponent<SpriteRenderer>().sortingOrder = originOrder;
    }

    public override void UpdateWait()
    {
        Vector2 pos1 = transform.position;
        Vector2 pos2 = objHit.transform.position;
        // The piece moves at 5 units per second, so a 2-unit gap closes in about 0.4 s.
        transform.position = Vector2.MoveTowards(pos1, pos2, Time.deltaTime * 5);
        // pos1 is the position before this frame's move, so the snap happens once the piece is
        // within 0.01 at the start of a frame.
        if ((pos1 - pos2).magnitude <= 0.01f)
        {
            isSign = false;
            transform.position = objHit.transform.position;
            GetComponent<SpriteRenderer>().sortingOrder = originOrder;

            Singleton<FoldSandwichMgr>.Instance.NextFood();

            // With its collider off, the placed piece cannot be touched again.
            objTouch.GetComponent<Collider2D>().enabled = false;
            state = State.disable;
        }
    }
}
