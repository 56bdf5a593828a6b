using System;

namespace Rendalor.SDK.Entity
{
    /// <summary>
    /// A station and whether it is online; DateTime is when it went off-line.
    /// </summary>
    public sealed class StationStatus
    {
        public DateTime? DateTime { get; set; }
        public string StationId { get; set; }
        public bool Online { get; set; }
    }
}
