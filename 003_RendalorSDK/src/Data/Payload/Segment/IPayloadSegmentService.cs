/*
 * Internal service contract with the same two signatures as IPayloadSegmentRepository: a list or a
 * single entity.
 */
using System.Collections.Generic;

namespace Rendalor.SDK.Data.Payload.Segment
{
    interface IPayloadSegmentService
    {
        string GetPayload(IList<PayloadSegmentEntity> payloadSegment);
        string GetPayloadV2(PayloadSegmentEntity payloadSegment);
    }
}
