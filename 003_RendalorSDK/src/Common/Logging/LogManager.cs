/*
 * Hands out loggers from one ILoggerFactoryAdapter, by default the one that writes to standard
 * error.
 */
using System;
using Rendalor.SDK.Common.Logging.Impl;

namespace Rendalor.SDK.Common.Logging
{
    public static class LogManager
    {
        private static readonly ILoggerFactoryAdapter Adapter = new StdErrLoggerFactoryAdapter(LogLevel.Info);

        public static ILog GetLogger(Type type)
        {
            return Adapter.GetLogger(type);
        }
    }
}
