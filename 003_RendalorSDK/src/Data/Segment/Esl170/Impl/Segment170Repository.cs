/*
 * Converts the four fields of an Esl170Entity into one hex string, data part then sign part. Each
 * field is validated and left-padded with 'X', the characters become BaseSegment items, and a
 * status per field records which fields hold a value. Both lists are encoded by the
 * BaseSegmentService built in the constructor from Assembler factories.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Rendalor.SDK.Data.Segment.Impl;
using Rendalor.SDK.Enum;
using Rendalor.SDK.Exceptions;
using Rendalor.SDK.Factory;

namespace Rendalor.SDK.Data.Segment.Esl170.Impl
{
    internal class Segment170Repository : ISegment170Repository
    {
        private readonly IBaseSegmentService baseSegment;

        public Segment170Repository()
        {
            baseSegment = new BaseSegmentService(Assembler.CreateBaseSegmentRespository(), Assembler.CreateBaseSignRespository());
        }
        public string GetData(Esl170Entity segment)
        {
            try
            {
                var hexList = new List<BaseSegment>();
                var stringBuilder = new StringBuilder();
                stringBuilder.Append(GetData0(segment));
                stringBuilder.Append(GetData1(segment));
                stringBuilder.Append(GetData2(segment));
                stringBuilder.Append(GetData3(segment));

                var data = stringBuilder.ToString();

                foreach (var hexData in data)
                {
                    var segmentItem = new BaseSegment();
                    var value = hexData.ToString(CultureInfo.InvariantCulture);
                    // 'X' marks a padding position and becomes value 1 with Hide status; any other
                    // character is read as one hex digit, so '7' gives 7 with Show.
                    if (value.Equals("X"))
                    {
                        segmentItem.HexData = 1;
                        segmentItem.SegmentStatus = SegmentStatus.Hide;
                    }
                    else
                    {
                        segmentItem.HexData = Convert.ToInt32(value, 16);
                        segmentItem.SegmentStatus = SegmentStatus.Show;
                    }
                    hexList.Add(segmentItem);
                }
                return baseSegment.GetHexSegment(hexList);
            }
            catch (Exception exception)
            {
                // Any failure, including the SdkException thrown by field validation, is rewrapped
                // with the full original exception text as its message.
                throw new SdkException(exception.ToString());
            }
        }



        /// <summary>
        /// Empty or null yields eight 'X' padding characters. Otherwise the value must pass
        /// IsHexString. When HasDotString reports no dot, '.00' is appended, so '12' becomes
        /// '12.00', then '1200', then 'XXXX1200'. After that step more than 9 characters is
        /// rejected, so '123456' (giving '12345600') is the longest dotless input accepted.
        /// </summary>
        public string GetData0(Esl170Entity segment)
        {
            var data = segment.Data0;

            if (string.IsNullOrEmpty(data))
            {
                return "XXXXXXXX";
            }

            if (!Common.Utilities.Utils.IsHexString(data))
            {
                throw new SdkException(Result.InvalidData, "Invalid data {0}:", data);
            }

            if (!Common.Utilities.Utils.HasDotString(data))
            {
                data += ".00";
            }

            if (data.Length > 9)
            {
                throw new SdkException(Result.InvalidData, "ArgumentOutOfRangeException:{0}", data);
            }

            return data.Replace(".", string.Empty).PadLeft(8, 'X');
        }

        public string GetData1(Esl170Entity segment)
        {
            return GetSegmentData(segment.Data1);
        }

        public string GetData2(Esl170Entity segment)
        {
            return GetSegmentData(segment.Data2);
        }

        public string GetData3(Esl170Entity segment)
        {
            return GetSegmentData(segment.Data3);
        }


        /// <summary>
        /// The data hex comes first and the sign hex second; GetData runs first, so a validation
        /// failure there stops before any sign is built.
        /// </summary>
        public string GetHexData(Esl170Entity segment)
        {
            var stringBuilder = new StringBuilder();
            stringBuilder.Append(GetData(segment));
            stringBuilder.Append(GetSign(segment));
            return stringBuilder.ToString();
        }

        public string GetSign(Esl170Entity segment)
        {
            try
            {
                var baseSign = new BaseSign();
                // Each field maps to Show when Utils.HasValue is true for it, otherwise Hide.
                var data0 = Common.Utilities.Utils.HasValue(segment.Data0) ? SignStatus.Show : SignStatus.Hide;
                var data1 = Common.Utilities.Utils.HasValue(segment.Data1) ? SignStatus.Show : SignStatus.Hide;
                var data2 = Common.Utilities.Utils.HasValue(segment.Data2) ? SignStatus.Show : SignStatus.Hide;
                var data3 = Common.Utilities.Utils.HasValue(segment.Data3) ? SignStatus.Show : SignStatus.Hide;
                // Seven entries are added in the order Data0, Data1, Data2, Data3, Data1, Data2,
                // Data3; BaseSignRespository encodes them by position, so this order decides which
                // bit each status lands in.
                baseSign.BaseBinaries.Add(new BaseSignBinary { SignStatus = data0 });
                baseSign.BaseBinaries.Add(new BaseSignBinary { SignStatus = data1 });
                baseSign.BaseBinaries.Add(new BaseSignBinary { SignStatus = data2 });
                baseSign.BaseBinaries.Add(new BaseSignBinary { SignStatus = data3 });
                baseSign.BaseBinaries.Add(new BaseSignBinary { SignStatus = data1 });
                baseSign.BaseBinaries.Add(new BaseSignBinary { SignStatus = data2 });
                baseSign.BaseBinaries.Add(new BaseSignBinary { SignStatus = data3 });
                return baseSegment.GetHexSign(baseSign);
            }
            catch (Exception exception)
            {
                throw new SdkException(exception.ToString());
            }
        }

        /// <summary>
        /// Empty or null yields 'XXXX'. A value with a dot or longer than 4 characters is rejected,
        /// so each of Data1 to Data3 holds at most four hex digits, left-padded with 'X', so 'A5'
        /// becomes 'XXA5'.
        /// </summary>
        private static string GetSegmentData(string data)
        {
            if (string.IsNullOrEmpty(data))
            {
                return "XXXX";
            }

            if (!Common.Utilities.Utils.IsHexString(data))
            {
                throw new SdkException(Result.InvalidData, "Invalid data {0}:", data);
            }

            if (Common.Utilities.Utils.HasDotString(data) || data.Length > 4)
            {
                throw new SdkException(Result.InvalidData, "ArgumentOutOfRangeException:{0}", data);
            }

            return data.Replace(".", string.Empty).PadLeft(4, 'X');
        }
    }
}
