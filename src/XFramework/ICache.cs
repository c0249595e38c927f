namespace XFramework
{
    /// <summary>
    /// A cache pool as XCacheManager drives it.
    /// </summary>
    public interface ICache
    {
        void OnUpdate();

        void OnDestroy();
    }
}
