namespace XFramework
{
    /// <summary>
    /// A store plugin for XPluginSDK.
    /// </summary>
    public interface IStore
    {
    }
}
