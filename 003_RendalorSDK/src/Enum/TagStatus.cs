namespace Rendalor.SDK.Enum
{
    public enum TagStatus
    {
        Success,
        Faild
    }
}
