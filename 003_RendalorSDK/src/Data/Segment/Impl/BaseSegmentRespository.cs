/*
 * Encodes up to 24 BaseSegment items as hex. The text of each item's SegmentStatus is parsed as a
 * hex number, ORed with its HexData and written as at least two hex digits. Shorter output is then
 * filled with '40' pairs toward 48 characters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Rendalor.SDK.Exceptions;

namespace Rendalor.SDK.Data.Segment.Impl
{
    internal class BaseSegmentRespository:IBaseSegmentRespository
    {
        public string GetHexSegment(IList<BaseSegment> baseSegments)
        {
            if (baseSegments.Count>24)
            {
                throw new SdkException(Result.Abord,"Data area quantities greater than 24 byte");
            }
            var stringBuilder =new StringBuilder();
            var values = baseSegments.Select(segment => new { segment, xorData = Convert.ToInt32(segment.SegmentStatus.ToString(), 16) })
                .Select(c=>new{c,hexData=c.segment.HexData}).Select(c=>c.c.xorData|c.hexData);
            
            foreach (var value in values)
            {
                stringBuilder.Append(value.ToString("X2"));
            }

            // Padding goes in two-character steps: 20 items give 40 characters, so four '40' pairs
            // are added. If output already exceeds 48 characters the count is negative and nothing
            // is appended.
            var countAppend = 48 - stringBuilder.Length;
            if (countAppend == 0)
            {
                return stringBuilder.ToString();
            }

            for (int i=0;i<countAppend/2;i++)
            {
                stringBuilder.Append("40");
            }

            return stringBuilder.ToString();
        }
    }
}
