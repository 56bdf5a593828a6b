/*
 * Creates StdErrLogger instances that all share one lowest level.
 */
using System;

namespace Rendalor.SDK.Common.Logging.Impl
{
    internal class StdErrLoggerFactoryAdapter : ILoggerFactoryAdapter
    {
        private readonly LogLevel _level;

        public StdErrLoggerFactoryAdapter(LogLevel level)
        {
            _level = level;
        }

        public ILog GetLogger(Type type)
        {
            return GetLogger(type.FullName);
        }

        public ILog GetLogger(string name)
        {
            return new StdErrLogger(name, _level);
        }
    }
}
