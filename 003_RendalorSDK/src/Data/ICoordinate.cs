namespace Rendalor.SDK.Data
{
    /// <summary>
    /// A point on the label, written as six hex digits by ToString.
    /// </summary>
    internal interface ICoordinate
    {
        string ToString();
    }
}
