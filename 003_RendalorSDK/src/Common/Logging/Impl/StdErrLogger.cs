/*
 * Writes one line per entry to standard error: time, level, logger name, message and exception.
 */
using System;

namespace Rendalor.SDK.Common.Logging.Impl
{
    internal class StdErrLogger : AbstractLogger
    {
        private readonly string _name;
        private readonly LogLevel _level;

        public StdErrLogger(string name, LogLevel level)
        {
            _name = name;
            _level = level;
        }

        protected override bool IsLevelEnabled(LogLevel logLevel)
        {
            return logLevel >= _level;
        }

        protected override void Write(LogLevel logLevel, object message, Exception e)
        {
            Console.Error.WriteLine("{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] {2} - {3}{4}", DateTime.Now,
                logLevel.ToString().ToUpper(), _name, message, e == null ? string.Empty : " " + e);
        }
    }
}
