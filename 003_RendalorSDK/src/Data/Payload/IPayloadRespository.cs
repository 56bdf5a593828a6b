/*
 * Internal contract mapping an IPayloadEntity list, or one entity in the V2 and V3 variants, to a
 * string.
 */
using System.Collections.Generic;

namespace Rendalor.SDK.Data.Payload
{
    interface IPayloadRespository
    {
        string GetPayload(IList<IPayloadEntity> payloadEntityList);

        string GetPayloadV2(IPayloadEntity payloadEntityList);

        string GetPayloadV3(IPayloadEntity payloadEntityEntity);
    }
}
