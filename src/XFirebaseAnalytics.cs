/*
 * Sends analytics events to Firebase through the IAnalytics interface, while Init and both session
 * methods do nothing.
 */
using UnityEngine;
using System.Collections.Generic;
using Firebase;
using Firebase.Analytics;
using XFramework;

public class XFirebaseAnalytics : IAnalytics
{   
    #region IAnalytics
    public void Init()
    {
    }
    
    public void StartSession()
    {
    }
    
    public void StopSession()
    {
    }

    public void LogEvent(string eventId, Dictionary<string, object> param)
    {
        List<Parameter> paramList = new List<Parameter>();
        foreach(string key in param.Keys)
        {
            // Each value is sent as a string, so a number 5 becomes "5"; a null value throws.
            paramList.Add(new Parameter(key, param[key].ToString()));
        }
        FirebaseAnalytics.LogEvent(eventId, paramList.ToArray());
    }
    #endregion IAnalytics
}
