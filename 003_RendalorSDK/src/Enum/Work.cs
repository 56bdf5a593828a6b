namespace Rendalor.SDK.Enum
{
    /// <summary>
    /// The kind of work a pack carries, handed back with its results.
    /// </summary>
    public enum Work
    {
        UpdateData,
        DisplayId,
        FindTagId,
        RestoreId
    }
}
