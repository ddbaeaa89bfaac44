using UnityEngine;
using DragonBones;
using DG.Tweening;
public class RoleMoveCtrl : MonoBehaviour {

    private bool _isMove = false;
    private GameObject _prevRole;

    [HideInInspector]
    public GameObject Point1;

    [HideInInspector]
    public bool IsLastRole = false;


    public void MoveToPoint1(GameObject point1, float time, GameObject prevRole, int count)
    {
        GetComponent<UnityArmatureComponent>().animation.Play("Walk");
        transform.DOMove(point1.transform.position, time).SetEase(Ease.Linear);
        Point1 = point1;
        SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(time - count, () =>
        {
            _isMove = true;
            _prevRole = prevRole;
        });
    }

    public void MoveToPoint2(GameObject point2, float time)
    {
        GetComponent<UnityArmatureComponent>().animation.Play("Walk");
        float targetTime = Vector2.Distance(transform.position, Point1.transform.position) / 2f; //2f 为单位时间
        transform.DOMove(Point1.transform.position, targetTime).SetEase(Ease.Linear).onComplete = () => 
        {
            transform.DOMove(point2.transform.position, time).SetEase(Ease.Linear).onComplete = () =>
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
        if(_isMove)
        {
            if(_prevRole != null && Vector2.Distance(transform.position, _prevRole.transform.position) < 2)
            {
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
