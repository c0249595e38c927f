namespace XFramework
{
    /// <summary>
    /// Called by XUpdateManager once a frame.
    /// </summary>
    public interface IUpdate
    {
        void OnUpdate();
    }
}
