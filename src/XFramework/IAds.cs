namespace XFramework
{
    /// <summary>
    /// An ads plugin for XPluginSDK.
    /// </summary>
    public interface IAds
    {
        void Init();

        void Load(EAdsType adsType, EAdsPos adsPos);

        void Show(EAdsType adsType, EAdsPos adsPos);

        void Hide(EAdsType adsType);
    }
}
