/*
 * Internal contract whose every member takes one Epop100Entity: five members return strings, and
 * twelve, GetSign0 through GetSign11, return a SignStatus value. The numbered sign members are
 * declared out of numeric order, with GetSign10 and GetSign11 right after GetSign1, which changes
 * nothing, since the order of interface members carries no meaning for callers or implementers.
 */
using Rendalor.SDK.Enum;

namespace Rendalor.SDK.Data.Segment.Epop
{
    interface ISegmentEpop100Repository
    {
        string GetData(Epop100Entity segment);

        string GetData0(Epop100Entity segment);

        string GetData1(Epop100Entity segment);

        string GetHexData(Epop100Entity segment);

        string GetSign(Epop100Entity segment);

        SignStatus GetSign0(Epop100Entity segment);

        SignStatus GetSign1(Epop100Entity segment);
        SignStatus GetSign10(Epop100Entity segment);
        SignStatus GetSign11(Epop100Entity segment);

        SignStatus GetSign2(Epop100Entity segment);

        SignStatus GetSign3(Epop100Entity segment);

        SignStatus GetSign4(Epop100Entity segment);

        SignStatus GetSign5(Epop100Entity segment);

        SignStatus GetSign6(Epop100Entity segment);

        SignStatus GetSign7(Epop100Entity segment);

        SignStatus GetSign8(Epop100Entity segment);

        SignStatus GetSign9(Epop100Entity segment);
    }
}
