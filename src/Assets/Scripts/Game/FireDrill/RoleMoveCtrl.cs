/*
 * Drives one follower in the column. MoveToStopPoint tweens it toward the stop point, and after
 * time minus count seconds Update starts checking its distance to the previous role, halting it
 * within 2 units. MoveToEndPoint walks it to StopPoint at 2 units per second, then on to the end
 * point. The role flagged IsLastRole reports arrival through FinishOneStep with the key StopPoint
 * or EndPoint.
 */
using UnityEngine;
using DragonBones;
using DG.Tweening;
public class RoleMoveCtrl : MonoBehaviour {

    private bool _isMove = false;
    private GameObject _prevRole;

    [HideInInspector]
    public GameObject StopPoint;

    [HideInInspector]
    public bool IsLastRole = false;


    public void MoveToStopPoint(GameObject stopPoint, float time, GameObject prevRole, int count)
    {
        GetComponent<UnityArmatureComponent>().animation.Play("Walk");
        transform.DOMove(stopPoint.transform.position, time).SetEase(Ease.Linear);
        StopPoint = stopPoint;
        // With time 7 and count 2, the distance check starts after 5 seconds; until then the role
        // simply follows its tween.
        SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(time - count, () =>
        {
            _isMove = true;
            _prevRole = prevRole;
        });
    }

    public void MoveToEndPoint(GameObject endPoint, float time)
    {
        GetComponent<UnityArmatureComponent>().animation.Play("Walk");
        // StopPoint must already be set, either by an earlier MoveToStopPoint or by AddRole. For
        // example, a role 6 units away takes 3 seconds to reach it.
        float targetTime = Vector2.Distance(transform.position, StopPoint.transform.position) / 2f; //2f 为单位时间
        transform.DOMove(StopPoint.transform.position, targetTime).SetEase(Ease.Linear).onComplete = () => 
        {
            transform.DOMove(endPoint.transform.position, time).SetEase(Ease.Linear).onComplete = () =>
            {
                if (IsLastRole)
                {
                    MessageCenter.DispatchMessage("FinishOneStep", new MessageEntity("EndPoint"));
                }
            };
        };
    }

    // Update is called once per frame
     void Update () {
        // The check runs each frame only while _isMove is set, and it stops after the first halt.
        if(_isMove)
        {
            if(_prevRole != null && Vector2.Distance(transform.position, _prevRole.transform.position) < 2)
            {
                // Killing the DOMove tween stops the role about 2 units behind the previous one,
                // so it does not reach the point itself.
                transform.DOKill();
                _isMove = false;
                GetComponent<UnityArmatureComponent>().animation.Play("Idle");
                if(IsLastRole)
                {
                    MessageCenter.DispatchMessage("FinishOneStep", new MessageEntity("StopPoint")); // 在此加判断是否为最后一个
                }
                 
            }
        }
	}
}
