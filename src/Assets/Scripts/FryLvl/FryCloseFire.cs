/*
 * Shows a tap hint on this object at start; the first click disables its collider so it cannot
 * trigger again, hides the hint and dispatches Fry_NextPhase.
 */
using UnityEngine;

/// <summary>
/// 关闭燃气灶
/// </summary>
public class FryCloseFire : MonoBehaviour
{
    // Use this for initialization
    private void Start()
    {
        Singleton<Finger_Tips>.Instance.ShowFingerClick(transform.position);
    }

    private void OnMouseDown()
    {
        GetComponent<Collider2D>().enabled = false;
        Singleton<Finger_Tips>.Instance.CloseFinger();
        MessageCenter.DispatchMessage("Fry_NextPhase");
    }
}
