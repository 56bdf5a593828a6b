/*
 * Hands wakeup payload requests to the repository given at construction, which produces the
 * returned string; the service adds no checks or handling of its own.
 */
using System.Collections.Generic;

namespace Rendalor.SDK.Data.Payload.Wakeup.Impl
{
    internal class PayloadWakeupService : IPayloadWakeupService
    {
        private readonly IPayloadWakeupRespository payloadWakeupRespository;

        public PayloadWakeupService(IPayloadWakeupRespository payloadWakeupRespository)
        {
            this.payloadWakeupRespository = payloadWakeupRespository;
        }

        public string GetPayload(IList<PayloadWakeupEntity> payloadWakeupList)
        {
            return payloadWakeupRespository.GetPayload(payloadWakeupList);
        }

        /// <summary>
        /// Takes a single entity rather than a list and passes it unchanged to the repository's V2
        /// call.
        /// </summary>
        public string GetPayloadV2(PayloadWakeupEntity payloadWakeupEntity)
        {
            return payloadWakeupRespository.GetPayloadV2(payloadWakeupEntity);
        }
    }
}
