/*
 * String-backed state of one segment digit, as the hex OR-ed onto the digit.
 */
namespace Rendalor.SDK.Enum
{
    internal class SegmentStatus
    {
        public static readonly SegmentStatus Show = new SegmentStatus("00");
        public static readonly SegmentStatus Hide = new SegmentStatus("40");

        private readonly string _value;

        private SegmentStatus(string value)
        {
            _value = value;
        }

        public override string ToString()
        {
            return _value;
        }
    }
}
