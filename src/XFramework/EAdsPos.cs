/*
 * Declares three screen positions: Top, Bottom and Center.
 */
namespace XFramework
{
    public enum EAdsPos
    {
        Top,
        Bottom,
        Center
    }
}
