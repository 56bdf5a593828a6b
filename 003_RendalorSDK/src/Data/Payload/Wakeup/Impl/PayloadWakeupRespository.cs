/*
 * Builds the hex payload string for a list of wakeup entries. GetPayload sorts the entries by
 * upper-cased TagId and turns each entry's WakeEntity into hex data. It then makes one record per
 * entry from a four-digit hex length, the upper-cased tag, the pattern id from
 * PayloadUtils.GetPatternId, the data and a closing "|", and hands the record list to
 * Utils.ConverToString with an empty string. GetPayloadV2 returns only the hex data of a single
 * entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rendalor.SDK.Common.Utilities;
using Rendalor.SDK.Data.Wakeup;
using Rendalor.SDK.Data.Wakeup.Impl;
using Rendalor.SDK.Exceptions;
using Rendalor.SDK.Factory;

namespace Rendalor.SDK.Data.Payload.Wakeup.Impl
{
    internal class PayloadWakeupRespository : IPayloadWakeupRespository
    {
        #region Public Methods

        public string GetPayload(IList<PayloadWakeupEntity> payloadWakeupList)
        {
            // Example: if PayloadUtils.GetLength returns 26, the record starts "001A", followed by
            // the upper-cased tag, the pattern id, the data and "|". Sorting on ToUpper puts tags
            // that differ only in case together.
            var list = payloadWakeupList
                .OrderBy(p => p.TagId.ToUpper())
                .Select(payload => new { payload, data = GetPayloadList(payload) })
                .Select(t => new { t, length = PayloadUtils.GetLength(t.payload.TagId, t.payload.Pattern, t.data) })
                .Select(t => new { t, templateId = PayloadUtils.GetPatternId(t.t.payload.Pattern) })
                .Select(
                    t =>
                    string.Format("{0}{1}{2}{3}|", t.t.length.ToString("X4"), t.t.t.payload.TagId.ToUpper(), t.templateId, t.t.t.data))
                .ToList();
            return Utils.ConverToString(list, "");
        }

        public string GetPayloadV2(PayloadWakeupEntity payloadWakeupEntity)
        {
            return GetPayloadList(payloadWakeupEntity);
        }

        private static string GetPayloadList(PayloadWakeupEntity payloadWakeupEntity)
        {
            try
            {
                // A new WakeupService is built on every call, with its repository taken from
                // Assembler.
                IWakeupService wakeupService = new WakeupService(Assembler.CreateWakeupRespository());
                string hexdata = wakeupService.GetHexData(payloadWakeupEntity.WakeEntity);
                if (payloadWakeupEntity.UpdateStationId)
                {
                    // The station-id hex goes in front of the wake data only when UpdateStationId
                    // is set.
                    hexdata = PayloadUtils.GetUpdateStationIdList(payloadWakeupEntity.StationId) + hexdata;
                }
                return hexdata;
            }
            catch (SdkException ex)
            {
                // Only SdkException is caught here; it is rethrown with the full text of the
                // original as its message, and other exceptions pass through unchanged.
                throw new SdkException(ex.ToString());
            }
        }

        #endregion
    }
}
