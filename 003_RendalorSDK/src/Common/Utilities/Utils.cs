/*
 * Text helpers shared by the packers: sub-strings, hex checks and parsing, joining, flags and the
 * number text of the segment displays.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Rendalor.SDK.Common.Utilities
{
    internal static class Utils
    {
        #region String

        public static string GetSubString(string s, int start)
        {
            return s.Substring(start);
        }

        public static string GetSubString(string s, int start, int length)
        {
            return s.Substring(start, length);
        }

        public static string ConverToString(IEnumerable<string> list, string separator)
        {
            return string.Join(separator, list);
        }

        public static bool HasValue(string s)
        {
            return !string.IsNullOrEmpty(s);
        }

        public static bool HasDotString(string s)
        {
            return HasValue(s) && s.Contains(".");
        }

        #endregion

        #region Hex

        public static bool TryParseHexNumber(string s, out int value)
        {
            return int.TryParse(s, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value);
        }

        /// <summary>
        /// A tag id is six hex digits.
        /// </summary>
        public static bool IsHexTagId(string s)
        {
            return s != null && Regex.IsMatch(s, "^[0-9A-Fa-f]{6}$");
        }

        /// <summary>
        /// Hex digits and dots only.
        /// </summary>
        public static bool IsHexString(string s)
        {
            return s != null && Regex.IsMatch(s, "^[0-9A-Fa-f.]+$");
        }

        #endregion

        #region Segment values

        /// <summary>
        /// "1"/"true" give true, "0"/"false" false, anything else null.
        /// </summary>
        public static bool? ConverToBool(string s)
        {
            switch ((s ?? string.Empty).ToLowerInvariant())
            {
                case "1":
                case "true":
                    return true;
                case "0":
                case "false":
                    return false;
                default:
                    return null;
            }
        }

        /// <summary>
        /// The number written with the given count of decimals, for example ("12.3", 2) gives
        /// "12.30"; empty text stays empty.
        /// </summary>
        public static string getDoubleStr(string s, int decimals)
        {
            if (!HasValue(s))
            {
                return string.Empty;
            }
            return double.Parse(s, CultureInfo.InvariantCulture).ToString("F" + decimals, CultureInfo.InvariantCulture);
        }

        public static string getEPOPDoubleStr1(string s, int decimals)
        {
            return getDoubleStr(s, decimals);
        }

        public static string getEPOPDoubleStr2(string s, int decimals)
        {
            return getDoubleStr(s, decimals);
        }

        /// <summary>
        /// Count of the characters before the dot, for example "123.45" gives 3.
        /// </summary>
        public static int GetINTLenth(string s)
        {
            return HasValue(s) ? s.Split('.')[0].Length : 0;
        }

        #endregion
    }
}
