/*
 * Base class for loggers. Each level method checks IsLevelEnabled and only then calls Write, so a
 * subclass supplies just those two members. The one-argument overloads pass a null exception on to
 * the two-argument ones. The Is*Enabled properties run the same check, so a caller can test a
 * level before building a message.
 */
using System;

namespace Rendalor.SDK.Common.Logging.Impl
{
    internal abstract class AbstractLogger : ILog
    {
        #region Properties

        public bool IsDebugEnabled
        {
            get { return IsLevelEnabled(LogLevel.Debug); }
        }

        public bool IsErrorEnabled
        {
            get { return IsLevelEnabled(LogLevel.Error); }
        }

        public bool IsFatalEnabled
        {
            get { return IsLevelEnabled(LogLevel.Fatal); }
        }

        public bool IsInfoEnabled
        {
            get { return IsLevelEnabled(LogLevel.Info); }
        }

        public bool IsTraceEnabled
        {
            get { return IsLevelEnabled(LogLevel.Trace); }
        }

        public bool IsWarnEnabled
        {
            get { return IsLevelEnabled(LogLevel.Warn); }
        }
        #endregion

        public void Debug(object message)
        {
            Debug(message, null);
        }

        /// <summary>
        /// All six levels follow this pattern, so Write is only reached for levels that
        /// IsLevelEnabled accepts.
        /// </summary>
        public void Debug(object message, Exception e)
        {
            if (IsLevelEnabled(LogLevel.Debug))
            {
                Write(LogLevel.Debug, message, e);
            }
        }

        public void Error(object message)
        {
            Error(message, null);
        }

        public void Error(object message, Exception e)
        {
            if (IsLevelEnabled(LogLevel.Error))
            {
                Write(LogLevel.Error, message, e);
            }
        }

        public void Fatal(object message)
        {
            Fatal(message, null);
        }

        public void Fatal(object message, Exception e)
        {
            if (IsLevelEnabled(LogLevel.Fatal))
            {
                Write(LogLevel.Fatal, message, e);
            }
        }

        public void Info(object message)
        {
            Info(message, null);
        }

        public void Info(object message, Exception e)
        {
            if (IsLevelEnabled(LogLevel.Info))
            {
                Write(LogLevel.Info, message, e);
            }
        }

        public void Trace(object message)
        {
            Trace(message, null);
        }

        public void Trace(object message, Exception exception)
        {
            if (IsLevelEnabled(LogLevel.Trace))
            {
                Write(LogLevel.Trace, message, exception);
            }
        }

        public void Warn(object message)
        {
            Warn(message, null);
        }

        public void Warn(object message, Exception e)
        {
            if (IsLevelEnabled(LogLevel.Warn))
            {
                Write(LogLevel.Warn, message, e);
            }
        }

        #region Methods

        /// <summary>
        /// Decides by level alone; every logging call and every Is*Enabled property goes through
        /// it.
        /// </summary>
        protected abstract bool IsLevelEnabled(LogLevel logLevel);

        /// <summary>
        /// e is null when the one-argument overload was used, and turning message into text is left
        /// to the subclass.
        /// </summary>
        protected abstract void Write(LogLevel logLevel, object message, Exception e);
        #endregion
    }
}
