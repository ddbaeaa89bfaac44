/*
 * Ends a level when the mainTarget piece reaches this trigger: it closes the first-run tip if one
 * is showing, marks the piece finished moving right, then waits two seconds and asks the
 * LevelManager for the next level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Dest : MonoBehaviour
{
    public LevelManager levelManager;
    IEnumerator WaitToLoadNextLevel(float seconds)
    {
        
        yield return new WaitForSeconds(seconds);
        levelManager.NextLevel();
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        switch (collider.gameObject.tag)
        {
            case "mainTarget":
                if (HuarongdaoTips.Instance != null && HuarongdaoTips.Instance.firstRun)
                {
                    Debug.Log("需要注意移开所有的障碍物哦");

                    HuarongdaoTips.Instance.CloseTips();
                }
                // The tagged collider sits on a child object, so the MoveObj is fetched from its
                // parent transform.
                collider.transform.parent.GetComponent<MoveObj>().Finished(FinishedDirection.moveRight);
                StartCoroutine(WaitToLoadNextLevel(2f));
                break;
            default:
                break;
        }
    }
}
