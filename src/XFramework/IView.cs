/*
 * Declares an empty interface, so implementing it requires no members.
 */
namespace XFramework
{
    public interface IView
    {
    }
}
