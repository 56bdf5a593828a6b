/*
 * Turns display text into the hex the labels take: GB2312 bytes, or UTF-16 code units as four hex
 * digits, each character checked against the ranges of its Verify class.
 */
using System.Globalization;
using System.Text;
using Rendalor.SDK.Exceptions;

namespace Rendalor.SDK.Common.Coding
{
    internal static class Code
    {
        public static string ToGB2312(string s)
        {
            var encoding = Encoding.GetEncoding("GB2312");
            var sb = new StringBuilder();
            foreach (var ch in s)
            {
                var hex = ToHex(encoding.GetBytes(ch.ToString()));
                var valid = hex.Length == 2 ? VerifyAscii.IsRange(hex) : VerifyGB2312.IsRange(hex);
                if (!valid)
                {
                    throw new SdkException(Result.InvalidData, "Character {0} is out of the GB2312 range", ch);
                }
                sb.Append(hex);
            }
            return sb.ToString();
        }

        public static string ToUnicode1(string s)
        {
            return ToUnicode(s, VerifyUnicode1.IsRange);
        }

        public static string ToUnicode2(string s)
        {
            return ToUnicode(s, VerifyUnicode2.IsRange);
        }

        /// <summary>
        /// A line length such as "120" as four hex digits ("0078").
        /// </summary>
        public static string ConvertIntStringToHex(string s)
        {
            return int.Parse(s, CultureInfo.InvariantCulture).ToString("X4");
        }

        private static string ToUnicode(string s, System.Func<string, bool> isRange)
        {
            var sb = new StringBuilder();
            foreach (var ch in s)
            {
                var hex = ((int)ch).ToString("X4");
                if (!isRange(hex))
                {
                    throw new SdkException(Result.InvalidData, "Character {0} is out of the Unicode range", ch);
                }
                sb.Append(hex);
            }
            return sb.ToString();
        }

        private static string ToHex(byte[] bytes)
        {
            var sb = new StringBuilder();
            foreach (var b in bytes)
            {
                sb.Append(b.ToString("X2"));
            }
            return sb.ToString();
        }
    }
}
