/*
 * Handler signature for controller events, receiving sent values as XEventParams.
 */
namespace XFramework
{
    public delegate void XEventHandler (XEventParams eventParams);
}
