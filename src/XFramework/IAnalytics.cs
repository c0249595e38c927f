using System.Collections.Generic;

namespace XFramework
{
    /// <summary>
    /// An analytics plugin for XPluginSDK.
    /// </summary>
    public interface IAnalytics
    {
        void Init();

        void StartSession();

        void StopSession();

        void LogEvent(string eventId, Dictionary<string, object> param);
    }
}
