namespace XFramework
{
    /// <summary>
    /// A crash report plugin for XPluginSDK.
    /// </summary>
    public interface ICrash
    {
        void Init();

        void Report(string message, string exception);
    }
}
