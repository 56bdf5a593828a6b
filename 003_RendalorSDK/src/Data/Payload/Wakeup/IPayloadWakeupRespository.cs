/*
 * Internal contract mapping a PayloadWakeupEntity list, or one entity through GetPayloadV2, to a
 * string.
 */
using System.Collections.Generic;

namespace Rendalor.SDK.Data.Payload.Wakeup
{
    interface IPayloadWakeupRespository
    {
        string GetPayload(IList<PayloadWakeupEntity> payloadWakeupList);

        string GetPayloadV2(PayloadWakeupEntity payloadWakeupEntity);
    }
}
