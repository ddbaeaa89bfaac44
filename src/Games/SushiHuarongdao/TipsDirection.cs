/*
 * Hint pointer singleton for the puzzle. Show with a type places the pointer at a point and either
 * plays a DragonBones armature clip or rotates an Animator-driven arrow to face one of four
 * directions. Show with two points switches to free mode, where Update slides the pointer from the
 * first point to the second over and over. Close hides both visuals.
 */
using DragonBones;
using UnityEngine;



public class TipsDirection : Singleton<TipsDirection> {

    public UnityArmatureComponent boneTips;
    public Animator animator;



    /// <summary>
    /// Current mode; only free is handled in Update.
    /// </summary>
    private TipsDirectionType type = TipsDirectionType.down;
    private Vector2 startPos = Vector2.zero;
    private Vector2 endPos = Vector2.zero;

    private void Start()
    {
    }

    private void Update()
    {
        // Moves 5 units per second toward endPos and jumps back to startPos once within 0.01 of
        // it. The check uses the position from before this step, so the jump comes the frame after
        // arrival. Going from (0,0) to (1,0) takes about 0.2 s per pass.
        if (type == TipsDirectionType.free)
        {
            Vector2 curPos = transform.position;
            var nextPos = Vector2.MoveTowards(curPos, endPos,Time.deltaTime * 5f);
            transform.position = nextPos;
            if ((curPos - endPos).magnitude < 0.01f)
            {
                transform.position = startPos;
            }
        }
    }

    /// <summary>
    /// Turns the animator off, places the pointer at pos1 and shows the animator's object.
    /// </summary>
    public void Show(Vector2 pos1,Vector2 pos2)
    {
        type = TipsDirectionType.free;
        startPos = pos1;
        endPos = pos2;
        animator.enabled = false;
        transform.position = startPos;
        animator.gameObject.SetActive(true);
    }

    /// <summary>
    /// upDown and leftRight both play the "upNdown" clip, with leftRight turned 90 degrees, and
    /// rotate plays "Clockwise". The arrow cases are rotated left 0, up -90, down 90 and right 180
    /// degrees. Passing free only sets the mode and enables the animator; nothing is shown.
    /// </summary>
    public void Show(Vector2 pos, TipsDirectionType type)
    {
        this.type = type;
        animator.enabled = true;
        switch (type)
        {
            case TipsDirectionType.upDown:
                boneTips.gameObject.SetActive(true);
                transform.rotation = Quaternion.Euler(new Vector3(0f,0f,0f));
                transform.position = pos;
                boneTips.animation.Play("upNdown");
                break;
            case TipsDirectionType.leftRight:
                boneTips.gameObject.SetActive(true);
                transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, 90f));
                transform.position = pos;
                boneTips.animation.Play("upNdown");
                break;
            case TipsDirectionType.rotate:
                boneTips.gameObject.SetActive(true);
                transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
                transform.position = pos;
                boneTips.animation.Play("Clockwise");
                break;
            case TipsDirectionType.up:
                animator.gameObject.SetActive(true);
                transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, -90f));
                transform.position = pos;
                break;
            case TipsDirectionType.down:
                animator.gameObject.SetActive(true);
                transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, 90f));
                transform.position = pos;
                break;
            case TipsDirectionType.left:
                 animator.gameObject.SetActive(true);
                transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, 0));
                transform.position = pos;
                break;
            case TipsDirectionType.right:
                animator.gameObject.SetActive(true);
                transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, 180f));
                transform.position = pos;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// The armature is stopped and hidden only if its object is active; the animator object is
    /// always hidden.
    /// </summary>
    public void Close()
    {
        if (boneTips.gameObject.activeSelf)
        {
            boneTips.animation.Stop(null);
            boneTips.gameObject.SetActive(false);
        }
        animator.gameObject.SetActive(false);

    }
}
