/*
 * Encodes digit data as Unicode2 hex, unless GetLineHexData returns non-empty hex for a line
 * entry, which is then used.
 */
using Rendalor.SDK.Common.Coding;

namespace Rendalor.SDK.Data.Digit.Impl
{
    internal class DigitUnicode2Repository : BaseDigitRepository
    {
        public override string GetHexData(DigitEntity digit)
        {
            var line = GetLineHexData(digit);
            if (string.IsNullOrEmpty(line))
            {
                return Code.ToUnicode2(digit.Data);
            }
            return line;
        }
    }
}
