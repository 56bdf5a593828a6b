/*
 * Internal service contract combining the GetHexSign and GetHexSegment signatures of the sign and
 * segment repositories.
 */
using System.Collections.Generic;

namespace Rendalor.SDK.Data.Segment
{
    interface IBaseSegmentService
    {
        string GetHexSign(BaseSign BaseSigns);
        string GetHexSegment(IList<BaseSegment> baseSegments);
    }
}
