/*
 * Packs a BaseSign's status list into hex. The text of each SignStatus is appended in list order,
 * and the whole string is right-padded with '0' to 48 characters. It is then cut into 8-character
 * groups, each parsed as a base-2 number and written as two hex digits, so 48 characters give six
 * groups and 12 hex digits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Rendalor.SDK.Exceptions;

namespace Rendalor.SDK.Data.Segment.Impl
{
    internal class BaseSignRespository : IBaseSignRespository
    {
        public string GetHexSign(BaseSign baseSign)
        {
            if (baseSign.BaseBinaries.Count > 24)
            {
                throw new SdkException(Result.Abord, "Symbol area quantities greater than 6 byte");
            }
            try
            {
                var stringBuilder = new StringBuilder();
                foreach (var baseBinary in baseSign.BaseBinaries)
                {
                    stringBuilder.Append(baseBinary.SignStatus);
                }
                var strTemp = stringBuilder.ToString().PadRight(48, '0');
                var strHex = new List<string>();
                for (var index = 0; index < strTemp.Count() / 8; index++)
                {
                    strHex.Add(string.Join(string.Empty, strTemp.Skip(index * 8).Take(8).ToArray()));
                }
                stringBuilder.Clear();
                // Only SdkException is rewrapped below; a group that is not valid binary raises
                // FormatException from Convert, which passes through as is.
                foreach (var value in strHex.Select(sign => Convert.ToInt32(sign, 2)))
                {
                    stringBuilder.Append(value.ToString("X2"));
                }

                return stringBuilder.ToString();
            }
            catch (SdkException exception)
            {
                throw new SdkException(exception.ToString());
            }
        }
    }
}
