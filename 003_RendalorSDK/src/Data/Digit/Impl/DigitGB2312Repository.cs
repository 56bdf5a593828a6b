/*
 * Encodes digit data as GB2312 hex, except for line entries, whose data GetLineHexData converts
 * instead; SdkExceptions come back rewrapped with the original text.
 */
using Rendalor.SDK.Common.Coding;
using Rendalor.SDK.Exceptions;

namespace Rendalor.SDK.Data.Digit.Impl
{
    internal class DigitGB2312Repository : BaseDigitRepository
    {
        public override string GetHexData(DigitEntity digit)
        {
            try
            {
                var line = GetLineHexData(digit);
                return !string.IsNullOrEmpty(line) ? line : Code.ToGB2312(digit.Data);
            }
            catch (SdkException e)
            {
                throw new SdkException(e.ToString());
            }
        }
    }
}
