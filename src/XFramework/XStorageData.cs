namespace XFramework {
    /// <summary>
    /// X storage data.
    /// </summary>
    public class XStorageData {
    }
}
