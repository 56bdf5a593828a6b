/*
 * Internal contract of seven members, each taking one Esl170Entity and returning a string, among
 * them four numbered GetData variants.
 */
namespace Rendalor.SDK.Data.Segment.Esl170
{
    interface ISegment170Repository
    {
        string GetData(Esl170Entity segment);

        string GetData0(Esl170Entity segment);

        string GetData1(Esl170Entity segment);

        string GetData2(Esl170Entity segment);

        string GetData3(Esl170Entity segment);

        string GetHexData(Esl170Entity segment);

        string GetSign(Esl170Entity segment);
    }
}
