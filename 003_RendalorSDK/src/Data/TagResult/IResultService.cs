/*
 * Internal service contract with the same signature as IResultRespository.GetResultEntities.
 */
using Rendalor.SDK.Entity;
using System.Collections.Generic;

namespace Rendalor.SDK.Data.TagResult
{
    interface IResultService
    {
        IList<ResultEntity> GetResultEntities(string stationId, string result);
    }
}
