/*
 * Supplies ILog instances identified either by a Type or by a name.
 */
using System;

namespace Rendalor.SDK.Common.Logging
{
    public interface ILoggerFactoryAdapter
    {
        ILog GetLogger(Type type);

        ILog GetLogger(string name);
    }
}
