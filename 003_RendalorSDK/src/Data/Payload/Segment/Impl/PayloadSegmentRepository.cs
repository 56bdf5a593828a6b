/*
 * Encodes segment-display entities as hex strings. GetPayload sorts entities by upper-cased tag id
 * and frames each as a four-digit hex length, the upper-case tag id, the pattern id and the
 * encoded data, ending with '|'; GetPayloadV2 returns the encoded data alone. GetPayloadList picks
 * the encoder by pattern: ESL170 content goes to Segment170Service, the three EPOP patterns share
 * GetEpopDataList, and any other pattern yields "FF". When UpdateStationId is set, a station id
 * block from PayloadUtils goes before the data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rendalor.SDK.Common.Utilities;
using Rendalor.SDK.Data.Segment;
using Rendalor.SDK.Data.Segment.Epop;
using Rendalor.SDK.Data.Segment.Epop.Impl;
using Rendalor.SDK.Data.Segment.Esl170;
using Rendalor.SDK.Data.Segment.Esl170.Impl;
using Rendalor.SDK.Data.Tempt;
using Rendalor.SDK.Data.Tempt.Impl;
using Rendalor.SDK.Enum;
using Rendalor.SDK.Exceptions;
using Rendalor.SDK.Factory;

namespace Rendalor.SDK.Data.Payload.Segment.Impl
{
    /// <summary>
    /// PayloadSegmentRepository
    /// </summary>
    internal class PayloadSegmentRepository : IPayloadSegmentRepository
    {
        /// <summary>
        /// Data used for OffSegment and for any pattern that has no encoder below.
        /// </summary>
        private static readonly string OFF_S = "FF";

        /// <summary>
        /// GetPayload
        /// </summary>
        /// <param name="payloadSegmentList"></param>
        /// <returns></returns>
        public string GetPayload(IList<PayloadSegmentEntity> payloadSegmentList)
        {
            // The length counts tag id, pattern id and data characters but not its own four
            // digits; tag "ab12cd34", pattern id "0C" and data "FF" give 12, so the record is
            // "000C", "AB12CD34", the pattern id and "FF|". When UpdateStationId is set, the
            // record carries the Pattern.UpdatedStationId id while the data is still built from
            // the entity's own pattern.
            var ret = payloadSegmentList
                .OrderBy(p => p.TagId.ToUpper())
                .Select(payload => new
                {
                    payload,
                    data = GetPayloadList(payload)
                })
                .Select(t => new
                {
                    t,
                    length = PayloadUtils.GetLength(t.payload.TagId, t.payload.Pattern, t.data)
                })
                .Select(t => new
                {
                    t,
                    templateId = PayloadUtils.GetPatternId(t.t.payload.UpdateStationId
                                ? Pattern.UpdatedStationId : t.t.payload.Pattern)
                })
                .Select(t => String.Format("{0}{1}{2}{3}|", t.t.length.ToString("X4"),
                    t.t.t.payload.TagId.ToUpper(), t.templateId, t.t.t.data)).ToList();
            // The finished records are passed to Utils.ConverToString with an empty second
            // argument to form the returned string.
            return Utils.ConverToString(ret, "");
        }

        /// <summary>
        /// GetPayload2
        /// </summary>
        /// <param name="payloadSegmentEntity"></param>
        /// <returns></returns>
        public string GetPayloadV2(PayloadSegmentEntity payloadSegmentEntity)
        {
            try
            {
                // Only SdkException is rewrapped here; the EPOP and ESL170 encoders already turn
                // any failure of theirs into SdkException.
                return GetPayloadList(payloadSegmentEntity);
            }
            catch (SdkException ex)
            {
                throw new SdkException(ex.ToString());
            }
        }

        /// <summary>
        /// GetPayloadList
        /// </summary>
        /// <param name="payloadSegmentEntity"></param>
        /// <returns></returns>
        private static string GetPayloadList(PayloadSegmentEntity payloadSegmentEntity)
        {
            try
            {
                // The checks are separate ifs rather than else-ifs, but a pattern equals at most
                // one value, so at most one encoder runs; the OffSegment branch leaves the default
                // unchanged.
                var s = OFF_S;
                if (payloadSegmentEntity.Pattern.Equals(Pattern.OffSegment))
                {
                    s = OFF_S;
                }

                if (payloadSegmentEntity.Pattern.Equals(Pattern.UpdatedSegment))
                {
                    s = GetEsl170DataList(payloadSegmentEntity.Content);
                }

                if (payloadSegmentEntity.Pattern.Equals(Pattern.UpdatedEPop1))
                {
                    s = GetEpop100Model0DataList(payloadSegmentEntity.Content);
                }

                if (payloadSegmentEntity.Pattern.Equals(Pattern.UpdatedEPop2))
                {
                    s = GetEpop100Model1DataList(payloadSegmentEntity.Content);
                }

                if (payloadSegmentEntity.Pattern.Equals(Pattern.UpdatedEPop3))
                {
                    s = GetEpop100Model2DataList(payloadSegmentEntity.Content);
                }

                // The station id block is prepended after the data is chosen, so it comes before
                // "FF" and encoder output alike; an OffSegment entity with station id "01" gives
                // "050000000001FF".
                if (payloadSegmentEntity.UpdateStationId)
                {
                    s = PayloadUtils.GetUpdateStationIdList(payloadSegmentEntity.StationId) + s;
                }

                return s;
            }
            catch (SdkException ex)
            {
                throw new SdkException(ex.ToString());
            }
        }

        /// <summary>
        /// Get EPOP100Model 0 data list
        /// </summary>
        /// <param name="segmentEntities"></param>
        /// <returns></returns>
        private static string GetEpop100Model0DataList(IList<SegmentEntity> segmentEntities)
        {
            return GetEpopDataList(segmentEntities);
        }

        /// <summary>
        /// Get EPOP100Model 1 data list
        /// </summary>
        /// <param name="segmentEntities"></param>
        /// <returns></returns>
        private static string GetEpop100Model1DataList(IList<SegmentEntity> segmentEntities)
        {
            return GetEpopDataList(segmentEntities);
        }

        /// <summary>
        /// Get EPOP100Model 2 data list
        /// </summary>
        /// <param name="segmentEntities"></param>
        /// <returns></returns>
        private static string GetEpop100Model2DataList(IList<SegmentEntity> segmentEntities)
        {
            return GetEpopDataList(segmentEntities);
        }

        /// <summary>
        /// Get EPOP data list
        /// </summary>
        /// <param name="segmentEntities"></param>
        /// <returns></returns>
        private static string GetEpopDataList(IList<SegmentEntity> segmentEntities)
        {
            try
            {
                // Exactly seven entries are required: two numeric values followed by five display
                // flags.
                if (segmentEntities.Count() != 7)
                {
                    throw new SdkException(Result.InvalidArg, "Invalid args for EPOP100 segment, need 5 parameter data");
                }

                var s = new string[7];
                // Entries are placed by ascending Index, not by list position; equal Index values
                // keep their input order because OrderBy is stable.
                segmentEntities.OrderBy(p => p.Index)
                    .Select(p => p.Data)
                    .ToArray()
                    .CopyTo(s, 0);
                // s[0] and s[1] are formatted with two decimals by separate helpers, and s[2] to
                // s[6] become the sale, gram, yuan, kilogram and ge flags.
                var epop100Entity = new Epop100Entity
                {
                    Data0 = Utils.getEPOPDoubleStr1(s[0], 2),
                    Data1 = Utils.getEPOPDoubleStr2(s[1], 2),
                    ShowSale = Utils.ConverToBool(s[2]),
                    ShowGram = Utils.ConverToBool(s[3]),
                    ShowYuan = Utils.ConverToBool(s[4]),
                    ShowKilogram = Utils.ConverToBool(s[5]),
                    ShowGe = Utils.ConverToBool(s[6])
                };

                ISegmentEpop100Service segmentEpop100Service = null;
                // The encoder depends on GetINTLenth of s[0] formatted to two decimals, not on
                // which EPOP pattern the caller used. A result of 3 selects the Model0 repository,
                // 2 selects Model1, and 1 selects Model2 unless the text is "0.00", which goes
                // back to Model0. Any other result also uses Model0.
                if (Utils.GetINTLenth(Utils.getDoubleStr(s[0], 2)) == 3)
                {
                    segmentEpop100Service =
                        new SegmentEpop100Service(Assembler.CreateSegmentEpop100Model0Repository());
                }
                else if (Utils.GetINTLenth(Utils.getDoubleStr(s[0], 2)) == 2)
                {
                    segmentEpop100Service =
                        new SegmentEpop100Service(Assembler.CreateSegmentEpop100Model1Repository());
                }
                else if (Utils.GetINTLenth(Utils.getDoubleStr(s[0], 2)) == 1)
                {
                    if (Utils.getDoubleStr(s[0], 2) == "0.00")
                    {
                        segmentEpop100Service =
                            new SegmentEpop100Service(Assembler.CreateSegmentEpop100Model0Repository());

                    }
                    else
                    {
                        segmentEpop100Service =
                            new SegmentEpop100Service(Assembler.CreateSegmentEpop100Model2Repository());

                    }
                }
                else
                {
                    segmentEpop100Service =
                        new SegmentEpop100Service(Assembler.CreateSegmentEpop100Model0Repository());

                }

                return segmentEpop100Service.GetHexData(epop100Entity);

            }
            catch (Exception ex)
            {
                // Catches every exception, including the InvalidArg one thrown above and any
                // failure from the helpers, and rewraps it as an SdkException carrying the
                // ToString text.
                throw new SdkException(ex.ToString());
            }

        }

        /// <summary>
        /// Get 170 data list
        /// </summary>
        /// <param name="segmentEntities"></param>
        /// <returns></returns>
        private static string GetEsl170DataList(IList<SegmentEntity> segmentEntities)
        {
            try
            {
                // Exactly four entries are required, placed by ascending Index as in
                // GetEpopDataList; the first is formatted with two decimals and the other three
                // with none.
                if (segmentEntities.Count() != 4)
                {
                    throw new SdkException(Result.InvalidArg, "Invalid args for 170 segment,need 4 parameter data");
                }

                var s = new string[4];
                segmentEntities.OrderBy(p => p.Index)
                    .Select(p => p.Data)
                    .ToArray()
                    .CopyTo(s, 0);

                var esl170Entity = new Esl170Entity
                {
                    Data0 = Utils.getDoubleStr(s[0], 2),
                    Data1 = Utils.getDoubleStr(s[1], 0),
                    Data2 = Utils.getDoubleStr(s[2], 0),
                    Data3 = Utils.getDoubleStr(s[3], 0)
                };
                ISegment170Service segment170Service =
                    new Segment170Service(Assembler.CreateSegment170Repository());

                return segment170Service.GetHexData(esl170Entity);
            }
            catch (Exception ex)
            {
                // As in the EPOP encoder, every exception type is rewrapped as SdkException.
                throw new SdkException(ex.ToString());
            }
        }
    }
}
