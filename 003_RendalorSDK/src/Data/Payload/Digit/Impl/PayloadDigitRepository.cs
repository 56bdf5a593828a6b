using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Rendalor.SDK.Common.Imaging;
using Rendalor.SDK.Common.Utilities;
using Rendalor.SDK.Data.Digit;
using Rendalor.SDK.Data.Digit.Impl;
using Rendalor.SDK.Enum;
using Rendalor.SDK.Exceptions;
using Rendalor.SDK.Factory;

namespace Rendalor.SDK.Data.Payload.Digit.Impl
{
    /// <summary>
    /// PayloadDigitRepository
    /// </summary>
    internal class PayloadDigitRepository : IPayloadDigitRepository
    {
        /// <summary>
        /// One "length, tag id, pattern, data|" entry a tag, in tag id order
        /// </summary>
        public string GetPayload(IList<PayloadDigitEntity> payloadList)
        {
            var ret = payloadList
                .OrderBy(p => p.TagId.ToUpper())
                .Select(payload => new { payload, data = GetPayload(payload) })
                .Select(t => String.Format("{0}{1}{2}{3}|",
                    PayloadUtils.GetLength(t.payload.TagId, t.payload.Pattern, t.data).ToString("X4"),
                    t.payload.TagId.ToUpper(),
                    PayloadUtils.GetPatternId(t.payload.UpdateStationId ? Pattern.UpdatedStationId : t.payload.Pattern),
                    t.data)).ToList();
            return Utils.ConverToString(ret, "");
        }

        /// <summary>
        /// The elements of one tag, each through the digit repository of its pattern
        /// </summary>
        public string GetPayload(PayloadDigitEntity payloadDigit)
        {
            try
            {
                var digitService = new DigitService(GetDigitRepository(payloadDigit.Pattern), Assembler.CreateFontRepository());
                var sb = new StringBuilder();
                if (payloadDigit.UpdateStationId)
                {
                    sb.Append(PayloadUtils.GetUpdateStationIdList(payloadDigit.StationId));
                }
                foreach (var digit in payloadDigit.Content)
                {
                    sb.Append(digitService.GetDigitData(digit));
                }
                return sb.ToString();
            }
            catch (SdkException ex)
            {
                throw new SdkException(ex.ToString());
            }
        }

        public string GetPayloadV2(PayloadDigitEntity payloadDigit)
        {
            return GetPayload(payloadDigit);
        }

        /// <summary>
        /// Pixel protocol: the image bits of each element as they stand, or read from its DataImage
        /// </summary>
        public string GetPayloadV3(PayloadDigitEntity payloadEntity)
        {
            var sb = new StringBuilder();
            foreach (var digit in payloadEntity.Content)
            {
                sb.Append(digit.DataImage != null ? ImageReader.GetImageData(payloadEntity.TagType, digit.DataImage) : digit.Data);
            }
            return sb.ToString();
        }

        private static IDigitRepository GetDigitRepository(Pattern pattern)
        {
            if (pattern.Equals(Pattern.UpdatedUicode1Pattern) || pattern.Equals(Pattern.NonUpdatedUicode1Pattern))
            {
                return Assembler.CreateUnicode1DigitRepository();
            }
            if (pattern.Equals(Pattern.UpdatedUicode2Pattern) || pattern.Equals(Pattern.NonUpdatedUicode2Pattern))
            {
                return Assembler.CreateUnicode2DigitRepository();
            }
            return Assembler.CreateGB2312DigitRepository();
        }
    }
}
