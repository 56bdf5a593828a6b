/*
 * Internal service contract: a PayloadDigitEntity list or a single entity in, a string out.
 */
using System.Collections.Generic;

namespace Rendalor.SDK.Data.Payload.Digit
{
    interface IPayloadDigitService
    {
        string GetPayload(IList<PayloadDigitEntity> payload);
        string GetPayload(PayloadDigitEntity payloadDigit);
    }
}
