using System;
using Rendalor.SDK.Enum;

namespace Rendalor.SDK.Data.Payload
{
    /// <summary>
    /// One tag of a pack: its id, pattern, station and label model.
    /// </summary>
    [Serializable]
    internal class PayloadEntity : IPayloadEntity
    {
        public Pattern Pattern { get; set; }
        public string StationId { get; set; }
        public string TagId { get; set; }
        public bool UpdateStationId { get; set; }
        public int TagType { get; set; }
    }
}
