/*
 * Plain holder for the four text fields that Segment170Repository validates and encodes.
 */
namespace Rendalor.SDK.Data.Segment.Esl170
{
    internal class Esl170Entity
    {
        internal string Data0 { get; set; }
        internal string Data1 { get; set; }
        internal string Data2 { get; set; }
        internal string Data3 { get; set; }
    }
}
