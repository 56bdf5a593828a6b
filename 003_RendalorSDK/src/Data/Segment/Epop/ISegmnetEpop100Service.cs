namespace Rendalor.SDK.Data.Segment.Epop
{
    interface ISegmnetEpop100Service
    {
        string GetHexData(Epop100Entity segment);
    }
}
