/*
 * A thin service over IPayloadRespository: each method passes its argument to the matching
 * repository method and returns the string unchanged, with no validation or exception handling of
 * its own.
 */
using System.Collections.Generic;

namespace Rendalor.SDK.Data.Payload
{
    internal class PayloadService : IPayloadService
    {
        /// <summary>
        /// Set once by the constructor and not checked for null; a null repository would fail with
        /// NullReferenceException on the first call.
        /// </summary>
        private readonly IPayloadRespository payloadRespository;

        public PayloadService(IPayloadRespository payloadRespository)
        {
            this.payloadRespository = payloadRespository;
        }

        public string GetPayload(IList<IPayloadEntity> payloadEntityList)
        {
            return this.payloadRespository.GetPayload(payloadEntityList);
        }

        /// <summary>
        /// Get payload
        /// </summary>
        /// <param name="payloadEntityEntity"></param>
        /// <returns></returns>
        public string GetPayLoadV2(IPayloadEntity payloadEntityEntity)
        {
            return this.payloadRespository.GetPayloadV2(payloadEntityEntity);
        }

        /// <summary>
        /// Get payload
        /// </summary>
        /// <param name="payloadEntityEntity"></param>
        /// <returns></returns>
        public string GetPayLoadV3(IPayloadEntity payloadEntityEntity)
        {
            return this.payloadRespository.GetPayloadV3(payloadEntityEntity);
        }
    }
}
