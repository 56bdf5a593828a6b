/*
 * Internal contract for a payload item: a Pattern, StationId and TagId strings, and an
 * UpdateStationId flag, all read-write.
 */
using Rendalor.SDK.Enum;

namespace Rendalor.SDK.Data.Payload
{
    interface IPayloadEntity
    {
        Pattern Pattern { get; set; }
        string StationId { get; set; }
        string TagId { get; set; }
        bool UpdateStationId { get; set; }
    }
}
