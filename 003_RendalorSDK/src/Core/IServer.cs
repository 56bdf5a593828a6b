/*
 * Public server contract: start the service on a default or explicit address and port, and read
 * the working and online station ids and offline statuses. It also raises events for station
 * changes, results and cache notifications.
 */
#region

using System;
using System.Collections.Generic;
using Rendalor.SDK.Entity;
using Rendalor.SDK.Event;

#endregion

namespace Rendalor.SDK.Core
{
    public interface IServer
    {
        IList<string> GetWorkingStationList { get; }
        IList<string> GetOnlineStationList { get; }

        IList<StationStatus> GetOfflineStatusList { get; }

        event EventHandler<StationEventArg> StationEventHandler;

        event EventHandler<ResultEventArgs> ResultEventHandler;

        event EventHandler<CachedEventArgs> CacheEventHandler;

        Result StartService();
        Result StartService(string ip, uint port);
    }
}
