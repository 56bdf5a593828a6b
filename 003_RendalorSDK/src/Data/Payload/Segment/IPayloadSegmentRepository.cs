/*
 * Internal contract mapping a PayloadSegmentEntity list, or one entity through GetPayloadV2, to a
 * string.
 */
using System.Collections.Generic;

namespace Rendalor.SDK.Data.Payload.Segment
{
    interface IPayloadSegmentRepository
    {
        string GetPayload(IList<PayloadSegmentEntity> payloadSegmentList);

        string GetPayloadV2(PayloadSegmentEntity payloadSegmentEntity);
    }
}
