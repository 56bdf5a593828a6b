namespace Rendalor.SDK.Enum
{
    public enum Power
    {
        Full,
        Low
    }
}
