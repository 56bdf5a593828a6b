/*
 * Internal service contract mapping a list of IPayloadEntity items to one string.
 */
using System.Collections.Generic;

namespace Rendalor.SDK.Data.Payload
{
    interface IPayloadService
    {
        string GetPayload(IList<IPayloadEntity> payloadEntityList);
    }
}
