/*
 * Checks whether a character code, given as hex text, falls inside any of a set of inclusive
 * ranges. Each Verify* class builds one static Verify with its own range table in its static
 * constructor, and its IsRange passes the text on. Verify parses the text as hexadecimal and tests
 * it against every range.
 */
using System.Collections.Generic;

namespace Rendalor.SDK.Common.Coding
{
    #region HexRange

    /// <summary>
    /// Both bounds are inclusive. A range whose MinInt is greater than its MaxInt matches no code.
    /// </summary>
    internal class HexRange
    {
        public HexRange(int min, int max)
        {
            MinInt = min;
            MaxInt = max;
        }

        internal int MaxInt { get; set; }

        internal int MinInt { get; set; }
    }

    internal class VerifyAscii
    {
        private static readonly IVerify Verify;

        static VerifyAscii()
        {
            // For example, "41" gives 0x41, which lies in 0x20 to 0x7F, so the result is true;
            // "A4" is also true, while "80" is false.
            Verify = new Verify()
            {
                Ranges = new List<HexRange>()
                {
                    new HexRange(0X20, 0X7F),
                    new HexRange(0Xa4, 0xa5)
                }
            };
        }

        internal static bool IsRange(string hexcode)
        {
            return Verify.IsRange(hexcode);
        }
    }

    internal class VerifyGB2312
    {
        private static readonly IVerify Verify;

        static VerifyGB2312()
        {
            // The code is checked as one number, not byte by byte, so "A1FF" passes because 0xA1FF
            // lies between 0xA1A1 and 0xFEFE.
            Verify = new Verify()
            {
                Ranges = new List<HexRange>()
                {
                    new HexRange(0Xa1a1, 0Xfefe)
                }
            };
        }

        internal static bool IsRange(string hexcode)
        {
            return Verify.IsRange(hexcode);
        }
    }

    internal class Verify : IVerify
    {
        public List<HexRange> Ranges { get; set; }

        public bool IsRange(string hexcode)
        {
            if (Ranges == null)
            {
                // Only reached when Ranges was never set; each static class above sets it.
                throw new Exceptions.SdkException("Font range config failed");
            }
            // Text that is not valid hexadecimal throws FormatException here.
            var code = System.Convert.ToInt32(hexcode, 16);
            // True when at least one range contains the code, so the order of the ranges does not
            // matter.
            var isRange = Ranges.FindAll(p => code >= p.MinInt && code <= p.MaxInt);
            return isRange.Count > 0;
        }
    }

    internal class VerifyUnicode1
    {
        private static readonly IVerify Verify;

        static VerifyUnicode1()
        {
            // Accepts every code from 0 to 0xFFFF; for example, "10000" is false.
            Verify = new Verify()
            {
                Ranges = new List<HexRange>()
                {
                    new HexRange(0X0000, 0XFFFF)
                }
            };
        }

        internal static bool IsRange(string hexcode)
        {
            return Verify.IsRange(hexcode);
        }
    }

    internal class VerifyUnicode2
    {
        private static readonly IVerify Verify;

        static VerifyUnicode2()
        {
            Verify = new Verify()
            {
                Ranges = new List<HexRange>()
                {
                    new HexRange(0X0020, 0X007F),
                    new HexRange(0X00A0, 0X017F),
                    new HexRange(0X01A0, 0X01CF),
                    new HexRange(0X01F0, 0X01FF),
                    new HexRange(0X0210, 0X021F),
                    new HexRange(0X1EA0, 0X1EFF),
                    new HexRange(0X0370, 0X03CF),
                    new HexRange(0X0400, 0X045F),
                    new HexRange(0X0490, 0X04FF),
                    new HexRange(0X0600, 0X06FF),
                    new HexRange(0XFB50, 0XFBFF),
                    new HexRange(0XFE70, 0XFEFF),
                    new HexRange(0X0590, 0X05FF),
                    new HexRange(0XFB1D, 0XFB4F),
                    new HexRange(0X0E00, 0X0E5F)
                }
            };
        }

        internal static bool IsRange(string hexcode)
        {
            return Verify.IsRange(hexcode);
        }
    }

    #endregion
}
