/*
 * Assembly-internal contract whose one method returns the hex data of an Epop100Entity segment as
 * a string.
 */
namespace Rendalor.SDK.Data.Segment.Epop
{
    interface ISegmentEpop100Service
    {
        string GetHexData(Epop100Entity segment);
    }
}
