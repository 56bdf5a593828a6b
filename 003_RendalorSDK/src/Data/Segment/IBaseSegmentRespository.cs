/*
 * Internal contract reducing a list of BaseSegment items to one string.
 */
using System.Collections.Generic;

namespace Rendalor.SDK.Data.Segment
{
    interface IBaseSegmentRespository
    {
        string GetHexSegment(IList<BaseSegment> baseSegments);
    }
}
