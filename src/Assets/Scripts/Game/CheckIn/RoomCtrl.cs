/*
 * Puts a hidden copy of a role prefab inside this room and marks the room as having one.
 * CreateRoomRole needs Start to have run first, because it uses the room's armature that Start
 * caches. The copy stays inactive until this component is enabled again.
 */
using UnityEngine;
using DragonBones;

public class RoomCtrl : MonoBehaviour
{
    #region Public Property

    [HideInInspector]
    public bool IsHaveRole;

    #endregion

    #region Private Property

    [SerializeField]
    private GameObject _roleParent;

    private UnityArmatureComponent _bone;

    private GameObject _role;
    #endregion

    #region Unity Method

    private void OnEnable()
    {
        if(_role != null)
        {
            _role.SetActive(true);
        }
    }

    private void Start()
    {
        // Only the first armature found in this object or its children is cached.
        _bone = GetComponentInChildren<UnityArmatureComponent>();
    }

    #endregion

    #region Private Method

    #endregion

    #region Public Method

    public void CreateRoomRole(GameObject go)
    {
        _bone.animation.Play("Idle", -1);
        _role = Instantiate(go);
        _role.transform.SetParent(_roleParent.transform);
        _role.transform.localPosition = Vector3.zero;
        _role.transform.localScale = Vector3.one;
        // Only the first CheckInRoleCtrl in the copy is destroyed, and Unity removes it at the end
        // of the frame.
        Destroy(_role.GetComponentInChildren<CheckInRoleCtrl>());
        _role.GetComponentInChildren<UnityArmatureComponent>().sortingOrder = 50;
        _role.GetComponentInChildren<UnityArmatureComponent>().animation.Play("Idle", -1);
        // The copy stays hidden until OnEnable runs again.
        _role.SetActive(false);
        IsHaveRole = true;
    }
    #endregion
}
