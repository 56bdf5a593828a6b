using System.Collections.Generic;

namespace Rendalor.SDK.Data.Payload.Digit.Impl
{
    internal class PayloadDigitService : IPayloadDigitService
    {
        private readonly IPayloadDigitRepository payloadDigitRepository;

        public PayloadDigitService(IPayloadDigitRepository payloadDigitRepository)
        {
            this.payloadDigitRepository = payloadDigitRepository;
        }

        public string GetPayload(IList<PayloadDigitEntity> payload)
        {
            return payloadDigitRepository.GetPayload(payload);
        }

        public string GetPayload(PayloadDigitEntity payloadDigit)
        {
            return payloadDigitRepository.GetPayload(payloadDigit);
        }

        public string GetPayloadV2(PayloadDigitEntity payloadDigit)
        {
            return payloadDigitRepository.GetPayloadV2(payloadDigit);
        }

        public string GetPayloadV3(PayloadDigitEntity payloadDigit)
        {
            return payloadDigitRepository.GetPayloadV3(payloadDigit);
        }
    }
}
