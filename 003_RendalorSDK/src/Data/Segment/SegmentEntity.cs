/*
 * Carries a data string, an unsigned index and an invert-color flag.
 */
using System;

namespace Rendalor.SDK.Data.Segment
{
    internal class SegmentEntity
    {
        public string Data { get; set; }
        public uint Index { get; set; }
        public Boolean InvertColor { get; set; }
    }
}
