/*
 * Orders levels from All at 0 to Off at 7, so a larger number means a higher severity.
 */
namespace Rendalor.SDK.Common.Logging
{
    /// <summary>
    /// Defines the possible logging levels.
    /// </summary>
    public enum LogLevel
    {
        All = 0,
        Trace = 1,
        Debug = 2,
        Info = 3,
        Warn = 4,
        Error = 5,
        Fatal = 6,
        Off = 7,
    }
}
