/*
 * Counts down named timers each frame on a singleton and invokes their callbacks. AddTimer
 * registers a TimerEvent and returns it so the caller can cancel it by reference or by name.
 * Update subtracts the frame delta, fires the callback at zero or below, then rewinds a repeating
 * timer to originTime or drops a one-shot one.
 */
using System.Collections.Generic;
using UnityEngine;

public class TimerEvent
{
    public System.Action callBack;
    public float curTime;
    public float originTime;
    public bool isRepeat;
    public string name;

    public TimerEvent(string name, float time, System.Action callBack,bool isRepeat)
    {
        this.name = name;
        this.originTime = time;
        this.curTime = time;
        this.callBack = callBack;
        this.isRepeat = isRepeat;
    }
}

public class CountTimer : Singleton<CountTimer> {


	// Use this for initialization
	void Start () {
		
	}

    List<TimerEvent> listTimers = new List<TimerEvent>();

    // Update is called once per frame
    void Update () {
        // Looping over a snapshot lets callbacks add or remove timers without breaking the loop.
        // The Contains check skips any timer that an earlier callback removed during this frame.
        foreach (TimerEvent item in listTimers.ToArray())
        {
            if (!listTimers.Contains(item)) continue;
            item.curTime -= Time.deltaTime;
            if(item.curTime <= 0)
            {
                //已经到达时间
                item.callBack();
                if (item.isRepeat)
                {
                    item.curTime = item.originTime;
                }
                else
                {
                    RemoveTimer(item);
                }
            }
        }
	}

    public TimerEvent AddTimer(string name, float time,System.Action callBack, bool isRepeat = false)
    {
        TimerEvent timerEvent = new TimerEvent(name,time,callBack,isRepeat);
        listTimers.Add(timerEvent);
        return timerEvent;
    }

    public void RemoveTimer(TimerEvent timerEvent)
    {
        listTimers.Remove(timerEvent);
    }

    public void RemoveTimer(string name)
    {
        // Only the first timer with this name is removed. The break also stops this foreach right
        // after the list changes, since continuing it would throw.
        foreach (TimerEvent item in listTimers)
        {
            if(item.name == name)
            {
                RemoveTimer(item);
                break;
            }
        }
    }
}
