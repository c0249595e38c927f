namespace XFramework
{
    /// <summary>
    /// What a command receives when it is executed.
    /// </summary>
    public interface IMessage
    {
    }
}
