using System.Collections.Generic;
using Rendalor.SDK.Entity;

namespace Rendalor.SDK.Data.TagResult.Impl
{
    internal class ResultService : IResultService
    {
        private readonly IResultRespository _resultRespository;

        public ResultService(IResultRespository resultRespository)
        {
            _resultRespository = resultRespository;
        }

        public IList<ResultEntity> GetResultEntities(string stationId, string result)
        {
            return _resultRespository.GetResultEntities(stationId, result);
        }
    }
}
