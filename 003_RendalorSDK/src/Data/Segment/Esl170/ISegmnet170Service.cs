namespace Rendalor.SDK.Data.Segment.Esl170
{
    interface ISegmnet170Service
    {
        string GetHexData(Esl170Entity segment);
    }
}
