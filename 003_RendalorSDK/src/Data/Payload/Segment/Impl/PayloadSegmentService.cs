/*
 * Forwards segment payload requests to the IPayloadSegmentRepository given to its constructor. The
 * list form returns framed records for all entities, and the single-entity form returns only the
 * encoded data.
 */
using System.Collections.Generic;
using Rendalor.SDK.Common.Utilities;

namespace Rendalor.SDK.Data.Payload.Segment.Impl
{
    /// <summary>
    /// PayloadSegmentService
    /// </summary>
    internal class PayloadSegmentService : IPayloadSegmentService 
    {
        /// <summary>
        /// Not checked for null; a null repository would throw NullReferenceException on the first
        /// call.
        /// </summary>
        private readonly IPayloadSegmentRepository payloadSegmentRepository;

        public PayloadSegmentService(IPayloadSegmentRepository payloadSegmentRepository)
        {
            this.payloadSegmentRepository = payloadSegmentRepository;
        }

        /// <summary>
        /// GetPayload
        /// </summary>
        /// <param name="payloadSegment"></param>
        /// <returns></returns>
        public string GetPayload(IList<PayloadSegmentEntity> payloadSegment)
        {
            return payloadSegmentRepository.GetPayload(payloadSegment);
        }

        /// <summary>
        /// GetPayload
        /// </summary>
        /// <param name="payloadSegment"></param>
        /// <returns></returns>
        public string GetPayloadV2(PayloadSegmentEntity payloadSegment)
        {
            return payloadSegmentRepository.GetPayloadV2(payloadSegment);
        }
    }
}
