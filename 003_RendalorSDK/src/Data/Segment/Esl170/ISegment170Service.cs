/*
 * Assembly-internal contract whose one method returns the hex data of an Esl170Entity segment as a
 * string.
 */
namespace Rendalor.SDK.Data.Segment.Esl170
{
    interface ISegment170Service
    {
        string GetHexData(Esl170Entity segment);
    }
}
