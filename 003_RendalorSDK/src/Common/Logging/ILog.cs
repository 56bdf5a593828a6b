/*
 * Logging contract with six severities. Each has an enabled flag and two message overloads, one
 * taking an exception, so callers can test the flag before building a costly message.
 */
namespace Rendalor.SDK.Common.Logging
{
// ReSharper disable once InconsistentNaming
    public interface ILog
    {
        bool IsDebugEnabled { get; }
        bool IsErrorEnabled { get; }
        bool IsFatalEnabled { get; }
        bool IsInfoEnabled { get; }
        bool IsTraceEnabled { get; }
        bool IsWarnEnabled { get; }

        void Debug(object message);
        void Debug(object message, System.Exception exception);
        void Error(object message);
        void Error(object message, System.Exception exception);
        void Fatal(object message);
        void Fatal(object message, System.Exception exception);
        void Info(object message);
        void Info(object message, System.Exception exception);
        void Trace(object message);
        void Trace(object message, System.Exception exception);
        void Warn(object message);
        void Warn(object message, System.Exception exception);
    }
}
