/*
 * Internal service contract matching IPayloadWakeupRespository's signatures: a list or a single
 * PayloadWakeupEntity, each to a string.
 */
using System.Collections.Generic;

namespace Rendalor.SDK.Data.Payload.Wakeup
{
    interface IPayloadWakeupService
    {
        string GetPayload(IList<PayloadWakeupEntity> payloadWakeupList);

        string GetPayloadV2(PayloadWakeupEntity payloadWakeupEntity);
    }
}
