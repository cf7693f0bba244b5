/*
 * Named stopwatches keyed by string that store the Time.time at which each was started. Example: a
 * timer started at Time.time 12.0 reads 3.5 at 15.5. Because Time.time is scaled game time,
 * timeScale changes affect the readings.
 */
using UnityEngine;
using System.Collections.Generic;

public class TimerManager
{    
    private Dictionary<string, float> dicTimer;

    public TimerManager()
    {
        dicTimer = new Dictionary<string, float>();
    }

    public void StartTimer(string sName)
    {
        if(!dicTimer.ContainsKey(sName))
        {
            dicTimer.Add(sName, Time.time);
        } 
        else
        {
            ResetTimer(sName);
        }
    }

    public float GetTimer(string sName)
    {
        if(dicTimer.ContainsKey(sName))
        {
            return Time.time - dicTimer[sName];
        }

        // Unknown names read as 0 instead of throwing, and ResetTimer also ignores unknown names.
        return 0;
    }

    public void ResetTimer(string sName)
    {
        if (dicTimer.ContainsKey(sName))
        {
            dicTimer[sName] = Time.time;
        }
    }

    public void RemoveTimer(string sName)
    {
        if (dicTimer.ContainsKey(sName))
        {
            dicTimer.Remove(sName);
        }
    }
}
