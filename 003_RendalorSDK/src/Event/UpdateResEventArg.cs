using System;

namespace Rendalor.SDK.Event
{
    /// <summary>
    /// The result records a station answered.
    /// </summary>
    public class UpdateResEventArg : EventArgs
    {
        public UpdateResEventArg(string stationId, string data)
        {
            StationId = stationId;
            Data = data;
        }

        public string StationId { get; private set; }
        public string Data { get; private set; }
    }
}
