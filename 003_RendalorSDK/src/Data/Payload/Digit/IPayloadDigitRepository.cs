/*
 * Internal contract mapping a PayloadDigitEntity list, or one entity through three single-entity
 * variants, to a string.
 */
using System.Collections.Generic;

namespace Rendalor.SDK.Data.Payload.Digit
{
    interface IPayloadDigitRepository
    {
        string GetPayload(IList<PayloadDigitEntity> payloadList);

        string GetPayload(PayloadDigitEntity payloadDigit);

        string GetPayloadV2(PayloadDigitEntity payloadDigit);

        string GetPayloadV3(PayloadDigitEntity payloadEntity);
    }
}
