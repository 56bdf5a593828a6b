/*
 * Encodes digit data as Unicode1 hex, with line entries handled first and a Flash field under the
 * Flash font treated as a counter: the coordinate is forced to zero, the style byte is never
 * inverted, and the data is sent as a four-digit hex count.
 */
using Rendalor.SDK.Common.Coding;
using Rendalor.SDK.Exceptions;

namespace Rendalor.SDK.Data.Digit.Impl
{
    internal class DigitUnicode1Repository : BaseDigitRepository
    {
        /// <summary>
        /// 该位为1时,为动态闪烁刷新,为0时,为单屏闪烁刷新
        /// </summary>
        private const uint Refresh = 0x8000;

        public override string GetCoordinate(DigitEntity digit)
        {
            if (digit == null)
            {
                throw new SdkException(Result.Abord, "Digit entity is null");
            }

            if (digit.FontEntity.Feild.Equals(Enum.Feild.Flash) && digit.FontEntity.Font.Equals(Enum.Font.Flash))
            {
                // Packs to "000000" whatever X and Y the entity holds.
                return new Coordinate(0x0000, 0x0000).ToString();
            }
            return new Coordinate(digit.X, digit.Y).ToString();
        }

        public override string GetFontSize(DigitEntity digit)
        {
            if (digit == null)
            {
                throw new SdkException(Result.Abord, "Digit entity is null");
            }

            Enum.Font font = digit.FontEntity.Font;
            FontEntity fontEntity = GetFontEntity(font);
            var style = fontEntity.Style;

            // For flash entries InvertColor selects the Refresh bit in GetHexData instead, so it
            // leaves the style alone here.
            if (digit.FontEntity.Feild.Equals(Enum.Feild.Flash) && digit.FontEntity.Font.Equals(Enum.Font.Flash))
            {
                return style.ToString("X2");
            }

            if (digit.InvertColor)
            {
                style += digit.Invert;
            }
            return style.ToString("X2");
        }

        public override string GetHexData(DigitEntity digit)
        {
            var line = GetLineHexData(digit);
            if (!string.IsNullOrEmpty(line))
            {
                return line;
            }

            var data = digit.Data;
            if (digit.FontEntity.Feild.Equals(Enum.Feild.Flash) && digit.FontEntity.Font.Equals(Enum.Font.Flash))
            {
                uint count = GetFlashCount(digit.Data);
                return !digit.InvertColor ? count.ToString("X4") : (count | Refresh).ToString("X4");
            }
            return Code.ToUnicode1(data);
        }

        /// <summary>
        /// Parses the data as a decimal unsigned integer from 0 to 1799; text, negative numbers and
        /// 1800 or more raise InvalidFlashCount.
        /// </summary>
        private static uint GetFlashCount(string data)
        {
            uint intData;
            bool result = uint.TryParse(data, out intData);
            if (!result)
            {
                throw new SdkException(Result.InvalidFlashCount, "Invalid data {0}, Flash feild must be an integer",
                                       data);
            }
            if (intData >= 1800)
            {
                throw new SdkException(Result.InvalidFlashCount,
                                       "Flashing must between 0 and 1800,and does not contain 1800");
            }
            return intData;
        }
    }
}
