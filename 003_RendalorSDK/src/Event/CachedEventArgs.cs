using System;

namespace Rendalor.SDK.Event
{
    /// <summary>
    /// Whether a station holds data it has not answered yet.
    /// </summary>
    public class CachedEventArgs : EventArgs
    {
        public CachedEventArgs(string stationId, bool cached)
        {
            StationId = stationId;
            Cached = cached;
        }

        public string StationId { get; private set; }
        public bool Cached { get; private set; }
    }
}
