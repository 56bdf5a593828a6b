using System;

namespace Rendalor.SDK.Event
{
    /// <summary>
    /// A station came online or went off-line.
    /// </summary>
    public class StationEventArg : EventArgs
    {
        public StationEventArg(string stationId, string ipInfo, bool online)
        {
            StationId = stationId;
            IpInfo = ipInfo;
            Online = online;
        }

        public string StationId { get; private set; }
        public string IpInfo { get; private set; }
        public bool Online { get; private set; }
    }
}
