namespace XFramework
{
    /// <summary>
    /// A game center plugin for XPluginSDK.
    /// </summary>
    public interface IGameCenter
    {
        void Init();

        void Open();

        void AddScore(string id, int value);

        void AddAchievement(string id, double percentage);
    }
}
