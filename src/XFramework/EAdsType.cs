/*
 * Declares two values, Banner and FullScreen, numbered from zero.
 */
namespace XFramework
{
    public enum EAdsType
    {
        Banner,
        FullScreen
    }
}
