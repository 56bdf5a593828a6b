/*
 * Internal contract yielding a PatternEntity either from a byte or from a Pattern value.
 */
using Rendalor.SDK.Enum;

namespace Rendalor.SDK.Data.Tempt
{
    interface IPatternRepository
    {
        PatternEntity GetPatternName(byte value);
        PatternEntity GetPatternValue(Pattern template);
    }
}
