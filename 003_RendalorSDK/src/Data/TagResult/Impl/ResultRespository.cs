using System;
using System.Collections.Generic;
using Rendalor.SDK.Common.Utilities;
using Rendalor.SDK.Entity;
using Rendalor.SDK.Enum;

namespace Rendalor.SDK.Data.TagResult.Impl
{
    /// <summary>
    /// Reads a station's result records: 18 hex characters a tag, the tag id (6), status (2),
    /// power (2), signal (2, signed dBm) and 6 not read.
    /// </summary>
    internal class ResultRespository : IResultRespository, IStatusRespository, IPowerRepository
    {
        private const int RECORD_LENGTH = 18;

        public IList<ResultEntity> GetResultEntities(string stationId, string result)
        {
            var list = new List<ResultEntity>();
            for (int i = 0; i + RECORD_LENGTH <= result.Length; i += RECORD_LENGTH)
            {
                var record = Utils.GetSubString(result, i, RECORD_LENGTH);
                list.Add(new ResultEntity
                {
                    StationId = stationId,
                    TagId = Utils.GetSubString(record, 0, 6),
                    TagStatus = GetStatus(ToByte(record, 6)).TagStatus,
                    Power = GetPower(ToByte(record, 8)).Power,
                    Signal = (sbyte)ToByte(record, 10)
                });
            }
            return list;
        }

        public StatusEntity GetStatus(byte value)
        {
            return new StatusEntity { Value = value, TagStatus = value == 0 ? TagStatus.Success : TagStatus.Faild };
        }

        public PowerEntity GetPower(byte value)
        {
            return new PowerEntity { Value = value, Power = value == 0 ? Power.Full : Power.Low };
        }

        private static byte ToByte(string record, int start)
        {
            return Convert.ToByte(Utils.GetSubString(record, start, 2), 16);
        }
    }
}
