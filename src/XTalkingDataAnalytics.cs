/*
 * Adapts the TalkingData game analytics SDK to IAnalytics, holding the app and channel IDs that
 * every session start passes to it.
 */
using System.Collections.Generic;
using UnityEngine;
using XFramework;

//统计分析工具 talkingdata
public class XTalkingDataAnalytics : IAnalytics
{
    public XTalkingDataAnalytics(string appId, string channelId)
    {
        AppID = appId;
        ChannelID = channelId;
    }

    public string AppID { get; private set; }
    public string ChannelID { get; private set; }

    public void Init()
    {
        // Init turns off verbose logging, starts a session and sets the account to the device ID;
        // StartSession only repeats the start call.
        TalkingDataGA.SetVerboseLogDisabled();
        TalkingDataGA.OnStart(AppID, ChannelID);
        TDGAAccount.SetAccount(TalkingDataGA.GetDeviceId());
    }

    public void StartSession()
    {
        TalkingDataGA.OnStart(AppID, ChannelID);
    }

    public void StopSession()
    {
        TalkingDataGA.OnEnd();
    }

    public void LogEvent(string eventId, Dictionary<string, object> param)
    {
        TalkingDataGA.OnEvent(eventId, param);
    }
}
