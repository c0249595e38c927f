namespace XFramework
{
    /// <summary>
    /// Marks the framework's own kinds of object: managers, commands and models.
    /// </summary>
    public interface XObject
    {
    }
}
