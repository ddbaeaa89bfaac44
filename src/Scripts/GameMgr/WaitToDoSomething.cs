/*
 * Runs a callback after a delay by starting a coroutine on the shared singleton object; a null
 * callback just waits and does nothing.
 */
using System.Collections;
using System;
using UnityEngine;

public class WaitToDoSomething:SingletonMono<WaitToDoSomething>
{
    //等待多长时间干什么
    public void WaitForTimeToDo(float time,Action del)
    {
        StartCoroutine(WaitForTime(time,del));
    }
	
	private IEnumerator WaitForTime(float time,Action del)
    {
        Debug.Log("等待" + time + "秒");
        yield return new WaitForSeconds(time);

        if (del != null)
        {
            del();
        }
    }
}
