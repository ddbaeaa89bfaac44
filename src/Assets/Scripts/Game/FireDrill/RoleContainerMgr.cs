/*
 * Moves a column of DragonBones characters, the child armatures of this object, between named
 * scene points. Init gathers the armatures, resets them to Idle at local zero and sets their draw
 * order. RolesMovePoint then walks the first armature straight to the point, while the
 * RoleMoveCtrl on each later armature moves that one. AddRole walks an extra character to the back
 * of the column, parents it here and gathers the array again. A SelectWrong message briefly swaps
 * the leader for _daBaoFront playing NO.
 */
using System.Collections;
using UnityEngine;
using DragonBones;
using DG.Tweening;

public class RoleContainerMgr : MonoBehaviour
{
    [SerializeField]
    private GameObject _daBaoFront;

    /// <summary>
    /// Child armatures in hierarchy order, where index 0 is the leader that RolesMoveToPoint tweens
    /// directly. It is filled by Init and refreshed by RefreshArr, so it stays null until Init
    /// runs.
    /// </summary>
    private UnityArmatureComponent[] _roleBones;

    /// <summary>
    /// Kept by Init so that RefreshArr can apply the same sort direction again after a role is
    /// added.
    /// </summary>
    private bool _isUp = false;

    private void Awake()
    {
        MessageCenter.AddMsgListener("SelectWrong", OnSelectWrong);
    }

    private void OnDestroy()
    {
        MessageCenter.RemoveMsgListener("SelectWrong", OnSelectWrong);
    }

    private void Start()
    {
        
    }

    private void OnSelectWrong(MessageEntity msgEntity)
    {
        // _daBaoFront is placed 0.2 units below the leader's local position, the leader is hidden
        // and NO plays once. Two seconds later the leader is shown again and _daBaoFront is
        // hidden.
        _daBaoFront.transform.localPosition = _roleBones[0].transform.localPosition + new Vector3(0, -0.2f, 0);
        _roleBones[0].gameObject.SetActive(false);
        _daBaoFront.SetActive(true);

        _daBaoFront.GetComponent<UnityArmatureComponent>().animation.Play("NO", 1);
        SingletonMono<WaitToDoSomething>.Instance.WaitForTimeToDo(2f, () =>
        {
            _roleBones[0].gameObject.SetActive(true);
            _daBaoFront.SetActive(false);
        });
    }

    public void Init(bool isUp)
    {
        // Snaps the whole container to the object named StartPoint. The children are then zeroed,
        // so every role starts stacked on that point.
        transform.position = GameObject.Find("StartPoint").transform.position;
        _roleBones = GetComponentsInChildren<UnityArmatureComponent>();
        for (int i = 0; i < _roleBones.Length; ++i)
        {
            _roleBones[i].animation.Play("Idle");
            _roleBones[i].transform.localPosition = Vector3.zero;
        }
        // SetRoleSortingOrder also clears IsLastRole on every role, so every armature found here
        // must carry a RoleMoveCtrl.
        SetRoleSortingOrder(isUp);
        _isUp = isUp;
    }

    private void RefreshArr()
    {
        _roleBones = GetComponentsInChildren<UnityArmatureComponent>();
        SetRoleSortingOrder(_isUp);
    }

    public void RolesMovePoint(string pointName, float time)
    {
        StartCoroutine(RolesMoveToPoint(pointName, time));
    }

    IEnumerator RolesMoveToPoint(string pointName, float time)
    {
        // The leader is tweened linearly and goes Idle when the tween completes. For StopPoint,
        // follower i starts i seconds after the call because of the one-second waits, and it
        // chases role i-1. For any other point, all followers start at once.
        GameObject point = GameObject.Find(pointName);
        //移动第一个角色到stopPoint
        _roleBones[0].animation.Play("Walk");
        _roleBones[0].transform.DOMove(point.transform.position, time).SetEase(Ease.Linear).onComplete = () =>
        {
            _roleBones[0].animation.Play("Idle");
        };

        //后面的角色先跟随前面的走
        if (pointName == "StopPoint")
        {
            for (int i = 1; i < _roleBones.Length; ++i)
            {
                yield return new WaitForSeconds(1);
                _roleBones[i].gameObject.GetComponent<RoleMoveCtrl>().MoveToStopPoint(point, time, _roleBones[i-1].gameObject, i);
            }
        }
        else
        {
            for(int i = 1; i < _roleBones.Length; ++i)
            {
                _roleBones[i].gameObject.GetComponent<RoleMoveCtrl>().MoveToEndPoint(point, time);
            }
        }

        // Set after the follower loop, so for StopPoint this happens only once the last follower
        // has started. That role's RoleMoveCtrl uses the flag to dispatch FinishOneStep.
        _roleBones[_roleBones.Length - 1].GetComponent<RoleMoveCtrl>().IsLastRole = true;
    }



    public void AddRole(GameObject role)
    {
        UnityArmatureComponent bone = role.GetComponentInChildren<UnityArmatureComponent>();
        GameObject prevRole = _roleBones[_roleBones.Length - 1].gameObject;
        bone.animation.Play("Walk");
        // Walk time is distance divided by 2, a speed of 2 units per second, so a role 8 units
        // away walks for 4 seconds. It stops 2 units left of the current last role.
        float time = Vector2.Distance(role.transform.position, prevRole.transform.position) / 2f;
        role.transform.DOMove(prevRole.transform.position + new Vector3(-2, 0, 0), time).SetEase(Ease.Linear).onComplete = () =>
        {
            // On arrival the heart particles and sound play, and the role copies scale and sort
            // order from the previous last role. It is then parented here and given a RoleMoveCtrl
            // aimed at StopPoint. RefreshArr gathers it as the last array entry.
            GameObject obj = GameObject.Find("爱心");
            obj.transform.position = role.transform.position + new Vector3(0, 1, 0);
            obj.GetComponent<ParticleSystem>().Play();
            Singleton<AudioManager>.Instance.PlayEffect("闪亮1");
            bone.animation.Play("Idle");
            bone.transform.localScale = prevRole.transform.localScale;
            role.name = "NewRole";
            role.transform.SetParent(transform);
            bone.sortingOrder = prevRole.GetComponent<UnityArmatureComponent>().sortingOrder;
            role.AddComponent<RoleMoveCtrl>();
            role.GetComponent<RoleMoveCtrl>().StopPoint = GameObject.Find("StopPoint");
            RefreshArr();
        };
    }

    public void SetRoleSortingOrder(bool isUp)
    {
        // Base order is 10. With isUp, role i gets 10+i, otherwise 10-i, so three roles get 10,
        // 11, 12 or 10, 9, 8.
        for (int i = 0; i < _roleBones.Length; ++i)
        {
            _roleBones[i].sortingOrder = 10;
            if (isUp)
                _roleBones[i].sortingOrder += i;
            else
                _roleBones[i].sortingOrder -= i;

            //为了防止将最后一个角色的标记清除，在这里清除上一次标记
            _roleBones[i].GetComponent<RoleMoveCtrl>().IsLastRole = false;
        }
    }


}
