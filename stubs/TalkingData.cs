// Stand-in for the TalkingData game analytics plug-in (TalkingDataGA, TDGAAccount). An analytics
// service is not rebuilt: each call writes what it did to the console.
using System;
using System.Collections.Generic;

public static class TalkingDataGA
{
    public static void SetVerboseLogDisabled()
    {
        Console.WriteLine("[talkingdata] verbose log off");
    }

    public static void OnStart(string appId, string channelId)
    {
        Console.WriteLine("[talkingdata] session start, app {0}, channel {1}", appId, channelId);
    }

    public static void OnEnd()
    {
        Console.WriteLine("[talkingdata] session end");
    }

    public static void OnEvent(string actionId, Dictionary<string, object> parameters)
    {
        List<string> pairs = new List<string>();
        foreach (KeyValuePair<string, object> pair in parameters)
        {
            pairs.Add(pair.Key + "=" + pair.Value);
        }
        Console.WriteLine("[talkingdata] event {0} {{{1}}}", actionId, string.Join(", ", pairs));
    }

    /// <summary>
    /// An id of this machine.
    /// </summary>
    public static string GetDeviceId()
    {
        return Environment.MachineName;
    }
}

public static class TDGAAccount
{
    public static void SetAccount(string accountId)
    {
        Console.WriteLine("[talkingdata] account {0}", accountId);
    }
}
