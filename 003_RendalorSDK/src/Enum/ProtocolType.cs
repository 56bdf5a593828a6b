namespace Rendalor.SDK.Enum
{
    /// <summary>
    /// Type of protocol
    /// </summary>
    public enum ProtocolType
    {
        ASCII,
        Pixel
    }
}
