/*
 * Internal service contract mirroring IPatternRepository: a byte or a Pattern in, a PatternEntity
 * out.
 */
using Rendalor.SDK.Enum;

namespace Rendalor.SDK.Data.Tempt
{
    interface IPatternService
    {
        PatternEntity GetPatternName(byte value);
        PatternEntity GetPatternValue(Pattern template);
    }
}
