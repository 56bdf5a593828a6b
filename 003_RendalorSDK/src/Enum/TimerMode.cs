/*
 * Public two-member enum; with no explicit values, T10s is 0 and T40s is 1.
 */
namespace Rendalor.SDK.Enum
{
    public enum TimerMode
    {
        T10s,
        T40s
    }
}
