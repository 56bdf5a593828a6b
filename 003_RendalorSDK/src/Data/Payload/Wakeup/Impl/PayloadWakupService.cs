using System.Collections.Generic;

namespace Rendalor.SDK.Data.Payload.Wakeup.Impl
{
    internal class PayloadWakupService : IPayloadWakeupService
    {
        private readonly IPayloadWakeupRespository payloadWakeupRespository;

        public PayloadWakupService(IPayloadWakeupRespository payloadWakeupRespository)
        {
            this.payloadWakeupRespository = payloadWakeupRespository;
        }

        public string GetPayload(IList<PayloadWakeupEntity> payloadWakeupList)
        {
            return payloadWakeupRespository.GetPayload(payloadWakeupList);
        }

        public string GetPayloadV2(PayloadWakeupEntity payloadWakeupEntity)
        {
            return payloadWakeupRespository.GetPayloadV2(payloadWakeupEntity);
        }
    }
}
