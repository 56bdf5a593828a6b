/*
 * Builds one hex payload string from payload entities. Each entity is routed by the display type
 * its Pattern maps to: digit, segment or wakeup. The outputs of the three services are joined in
 * that order. GetPayload works on a list, while GetPayloadV2 and GetPayloadV3 work on one entity,
 * trim the result to an even length and differ only in the digit encoder they call. Each per-type
 * helper filters the input with PayloadUtils.GetScreenType, casts to the concrete entity class,
 * validates tag ids for hex form and duplicates, then builds a fresh service from Assembler for
 * that type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Rendalor.SDK.Common.Utilities;
using Rendalor.SDK.Data.Payload.Digit;
using Rendalor.SDK.Data.Payload.Digit.Impl;
using Rendalor.SDK.Data.Payload.Segment;
using Rendalor.SDK.Data.Payload.Segment.Impl;
using Rendalor.SDK.Data.Payload.Wakeup;
using Rendalor.SDK.Data.Payload.Wakeup.Impl;
using Rendalor.SDK.Data.Tempt;
using Rendalor.SDK.Data.Tempt.Impl;
using Rendalor.SDK.Enum;
using Rendalor.SDK.Exceptions;
using Rendalor.SDK.Factory;

namespace Rendalor.SDK.Data.Payload
{
    /// <summary>
    /// PayloadRespository
    /// </summary>
    internal class PayloadRespository : IPayloadRespository
    {
        /// <summary>
        /// Get payload
        /// </summary>
        /// <param name="payloadEntityList"></param>
        /// <returns></returns>
        public string GetPayload(IList<IPayloadEntity> payloadEntityList)
        {
            //Digit list
            var sb = new StringBuilder();
            // The order is fixed: digit records, then segment, then wakeup. Tag id checks run
            // separately for each type, so the same tag id used by a digit and a segment entity is
            // not rejected here.
            sb.Append(GetDigitList(payloadEntityList));
            //Segment list
            sb.Append(GetSegmentList(payloadEntityList));
            //WakeUp list
            sb.Append(GetWakeupList(payloadEntityList));
            // Drops the last character of the combined output; segment records, for example, each
            // end with '|'. If all three parts are empty, sb.Length - 1 is -1 and Remove throws
            // ArgumentOutOfRangeException.
            return sb.ToString().Remove(sb.Length - 1);
        }

        /// <summary>
        /// Get payload2
        /// </summary>
        /// <param name="payloadEntity"></param>
        /// <returns></returns>
        public string GetPayloadV2(IPayloadEntity payloadEntity)
        {
            //Digit list
            var sb = new StringBuilder();
            // At most one of the three helpers produces text for a given entity, because each
            // keeps only entities of its own display type and otherwise returns an empty string.
            sb.Append(GetDigitListV2(payloadEntity));
            //Segment list
            sb.Append(GetSegmentListV2(payloadEntity));
            //WakeUp list
            sb.Append(GetWakeupListV2(payloadEntity));
            var result = sb.ToString();

            // An odd length is cut by one character so the result holds whole hex digit pairs; a
            // 7-character result returns its first 6 characters. An empty result has length 0 and
            // is returned unchanged.
            if (result.Length % 2 != 0) 
            {
                return result.Remove(sb.Length - 1);
            }

            return result;
        }

        /// <summary>
        /// Get payload3
        /// </summary>
        /// <param name="payloadEntity"></param>
        /// <returns></returns>
        public string GetPayloadV3(IPayloadEntity payloadEntity)
        {
            //Digit list
            var sb = new StringBuilder();
            // Same as GetPayloadV2 except that the digit part goes through GetDigitListV3, so
            // segment and wakeup entities give identical output from both methods.
            sb.Append(GetDigitListV3(payloadEntity));
            //Segment list
            sb.Append(GetSegmentListV2(payloadEntity));
            //WakeUp list
            sb.Append(GetWakeupListV2(payloadEntity));
            var result = sb.ToString();

            // Same odd-length trim as GetPayloadV2, for example 9 characters become 8.
            if (result.Length % 2 != 0)
            {
                return result.Remove(sb.Length - 1);
            }

            return result;
        }

        /// <summary>
        /// Get digit list
        /// </summary>
        /// <param name="payloadEntityList"></param>
        /// <returns></returns>
        private static string GetDigitList(IEnumerable<IPayloadEntity> payloadEntityList)
        {
            try 
            {
                // Cast throws InvalidCastException while ToList runs if an entity mapped to
                // Display.Digit is not a PayloadDigitEntity; that exception is not an
                // SdkException, so it leaves this method without being rewrapped.
                var payloadDigitEntityList = payloadEntityList.Where(p => PayloadUtils.GetScreenType(p.Pattern).Equals(Display.Digit))
                                                              .Cast<PayloadDigitEntity>()
                                                              .ToList();
                // IsValidTagId and IsDuplicatioe either throw SdkException or return true, so this
                // guard works as validation; an empty filtered list passes both and still reaches
                // the service.
                if (!IsValidTagId(payloadDigitEntityList) || !IsDuplicatioe(payloadDigitEntityList))
                {
                    return string.Empty;
                }

                // A new service and repository are created from Assembler on every call; nothing
                // is kept between calls.
                var payloadDigitService = new PayloadDigitService(Assembler.CreatePayloadDigitRepository());
                return payloadDigitService.GetPayload(payloadDigitEntityList);
            } 
            catch (SdkException ex) 
            {
                // Rewraps with the single-argument constructor, so the new exception carries the
                // caught exception's ToString text as its message.
                throw new SdkException(ex.ToString());
            }
        }

        /// <summary>
        /// Get digit list 2
        /// </summary>
        /// <param name="payloadEntity"></param>
        /// <returns></returns>
        private static string GetDigitListV2(IPayloadEntity payloadEntity)
        {
            // Wraps the single entity in a one-item list so the same filter and checks as the list
            // version apply; the filtered list then has zero or one element.
            IEnumerable<IPayloadEntity> payloadEntityList = new List<IPayloadEntity>() { payloadEntity };
            try
            {
                var payloadDigitEntityList = payloadEntityList.Where(p => PayloadUtils.GetScreenType(p.Pattern)
                                                 .Equals(Display.Digit))
                                                 .Cast<PayloadDigitEntity>()
                                                 .ToList();
                
                // With at most one element the duplicate check cannot throw. The Count == 0 test
                // returns an empty string for a non-digit entity and guards the [0] index below.
                if (!IsValidTagId(payloadDigitEntityList) || !IsDuplicatioe(payloadDigitEntityList) || payloadDigitEntityList.Count == 0)
                {
                    return string.Empty;
                }

                var payloadDigitService = new PayloadDigitService(Assembler.CreatePayloadDigitRepository());
                return payloadDigitService.GetPayloadV2(payloadDigitEntityList[0]);
            }
            catch (SdkException ex)
            {
                throw new SdkException(ex.ToString());
            }
        }

        /// <summary>
        /// Get digit list 3
        /// </summary>
        /// <param name="payloadEntity"></param>
        /// <returns></returns>
        private static string GetDigitListV3(IPayloadEntity payloadEntity)
        {
            IEnumerable<IPayloadEntity> payloadEntityList = new List<IPayloadEntity>() { payloadEntity };
            try
            {
                var payloadDigitEntityList = payloadEntityList.Where(p => PayloadUtils.GetScreenType(p.Pattern)
                                                  .Equals(Display.Digit))
                                                  .Cast<PayloadDigitEntity>()
                                                  .ToList();

                if (!IsValidTagId(payloadDigitEntityList) || !IsDuplicatioe(payloadDigitEntityList) || payloadDigitEntityList.Count == 0)
                {
                    return string.Empty;
                }

                var payloadDigitService = new PayloadDigitService(Assembler.CreatePayloadDigitRepository());
                // Differs from GetDigitListV2 only in calling the digit service's GetPayloadV3.
                return payloadDigitService.GetPayloadV3(payloadDigitEntityList[0]);
            }
            catch (SdkException ex)
            {
                throw new SdkException(ex.ToString());
            }
        }

        /// <summary>
        /// Get Segment list
        /// </summary>
        /// <param name="payloadEntityList"></param>
        /// <returns></returns>
        private static string GetSegmentList(IEnumerable<IPayloadEntity> payloadEntityList)
        {
            try 
            {
                var payloadSegmentEntityList =
                       payloadEntityList.Where(p => PayloadUtils.GetScreenType(p.Pattern).Equals(Display.Segment))
                                        .Cast<PayloadSegmentEntity>()
                                        .ToList();
                // Same validation as GetDigitList, applied only to entities mapped to
                // Display.Segment.
                if (!IsValidTagId(payloadSegmentEntityList) || !IsDuplicatioe(payloadSegmentEntityList))
                {
                    return string.Empty;
                }

                var payloadSegManager = new PayloadSegmentService(Assembler.CreatePayloadSegmentRepository());
                // Through the segment repository, each entity becomes a record of hex length,
                // upper-case tag id, pattern id and data, followed by '|'.
                return payloadSegManager.GetPayload(payloadSegmentEntityList);
            } 
            catch (SdkException ex) 
            {
                throw new SdkException(ex.ToString());
            }
        }

        /// <summary>
        /// Get Segment list 2
        /// </summary>
        /// <param name="payloadEntity"></param>
        /// <returns></returns>
        private static string GetSegmentListV2(IPayloadEntity payloadEntity)
        {
            IEnumerable<IPayloadEntity> payloadEntityList = new List<IPayloadEntity>() { payloadEntity };
            try
            {
                var payloadSegmentEntityList =
                       payloadEntityList.Where(p => PayloadUtils.GetScreenType(p.Pattern).Equals(Display.Segment))
                                        .Cast<PayloadSegmentEntity>()
                                        .ToList();
                if (!IsValidTagId(payloadSegmentEntityList) || !IsDuplicatioe(payloadSegmentEntityList) || payloadSegmentEntityList.Count == 0)
                {
                    return string.Empty;
                }

                var payloadSegManager = new PayloadSegmentService(Assembler.CreatePayloadSegmentRepository());
                // GetPayloadV2 returns only the encoded segment data, without the length, tag id
                // and pattern id framing that the list version adds.
                return payloadSegManager.GetPayloadV2(payloadSegmentEntityList[0]);
            }
            catch (SdkException ex)
            {
                throw new SdkException(ex.ToString());
            }
        }

        /// <summary>
        /// Checks duplication or not
        /// </summary>
        /// <param name="payloadList"></param>
        /// <returns></returns>
        private static bool IsDuplicatioe(IEnumerable<IPayloadEntity> payloadList)
        {
            // Groups by TagId using ordinary case-sensitive string equality and skips the first
            // member of each group, so every extra occurrence adds one entry; for tags A, B, A the
            // result is [A], and "ab" and "AB" are not treated as duplicates.
            var duplicatTagList = (from x in payloadList.ToList()
                                   group x by x.TagId
                                   into p
                                   from t in p.Skip(1)
                                   select t.TagId).ToList();

            // The throw inside ForEach stops at the first duplicate, so only one tag id is
            // reported even when several repeat.
            duplicatTagList.ForEach(tagId => 
                { throw new SdkException(Result.DuplicateTagId, "An element with the same tag id {0} already exists in the list.", tagId); });

            // Reached only when no tag id repeats.
            return true;
        }

        /// <summary>
        /// Checks Tag name is valid or not
        /// </summary>
        /// <param name="payloadEntityList"></param>
        /// <returns></returns>
        private static bool IsValidTagId(IEnumerable<IPayloadEntity> payloadEntityList)
        {
            // Tag ids that Utils.IsHexTagId rejects are collected in upper case for the message,
            // and the first of them aborts the call through the throw in ForEach.
            var invalidTagList = payloadEntityList.ToList()
                                                  .FindAll(p => !Utils.IsHexTagId(p.TagId))
                                                  .Select(p => p.TagId.ToUpper())
                                                  .ToList();
            invalidTagList.ForEach(tagId => 
                { throw new SdkException(Result.InvalidTagId, "Invalid tag id:{0}", tagId); });

            return true;
        }

        /// <summary>
        /// Get wakeup list
        /// </summary>
        /// <param name="payloadEntityList"></param>
        /// <returns></returns>
        private static string GetWakeupList(IEnumerable<IPayloadEntity> payloadEntityList)
        {
            try 
            {
                // Wakeup entities are those whose pattern maps to Display.Special; they must be
                // PayloadWakeupEntity instances or the cast fails.
                var payloadWakeupEntityList =
                        payloadEntityList.Where(p => PayloadUtils.GetScreenType(p.Pattern).Equals(Display.Special))
                                         .Cast<PayloadWakeupEntity>()
                                         .ToList();
                if (!IsValidTagId(payloadWakeupEntityList) || !IsDuplicatioe(payloadWakeupEntityList))
                {
                    return string.Empty;
                }

                var payloadWakeupService = new PayloadWakeupService(Assembler.CreatePayloadWakeupRespository());
                return payloadWakeupService.GetPayload(payloadWakeupEntityList);
            }
            catch (SdkException ex) 
            {
                throw new SdkException(ex.ToString());
            }
        }

        /// <summary>
        /// Get wakeup list2
        /// </summary>
        /// <param name="payloadEntity"></param>
        /// <returns></returns>
        private static string GetWakeupListV2(IPayloadEntity payloadEntity)
        {
            // Same single-entity wrapping, checks and empty-string result as GetDigitListV2,
            // applied to Display.Special entities.
            IEnumerable<IPayloadEntity> payloadEntityList = new List<IPayloadEntity>() { payloadEntity };
            try
            {
                var payloadWakeupEntityList =
                        payloadEntityList.Where(p => PayloadUtils.GetScreenType(p.Pattern).Equals(Display.Special))
                                         .Cast<PayloadWakeupEntity>()
                                         .ToList();
                if (!IsValidTagId(payloadWakeupEntityList) || !IsDuplicatioe(payloadWakeupEntityList) || payloadWakeupEntityList.Count == 0)
                {
                    return string.Empty;
                }

                var payloadWakeupService = new PayloadWakeupService(Assembler.CreatePayloadWakeupRespository());
                return payloadWakeupService.GetPayloadV2(payloadWakeupEntityList[0]);
            }
            catch (SdkException ex)
            {
                throw new SdkException(ex.ToString());
            }
        }
    } 
}
