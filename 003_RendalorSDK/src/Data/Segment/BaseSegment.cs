/*
 * One display digit cell: its value and whether it is shown or hidden.
 */
using Rendalor.SDK.Enum;

namespace Rendalor.SDK.Data.Segment
{
    internal class BaseSegment
    {
        #region Public Properties

        public int HexData { get; set; }

        public SegmentStatus SegmentStatus { get; set; }

        #endregion
    }
}
