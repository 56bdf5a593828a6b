/*
 * Contract for checking whether a hex code string falls within a settable list of HexRange ranges.
 */
using System.Collections.Generic;

namespace Rendalor.SDK.Common.Coding
{
    interface IVerify
    {
        List<HexRange> Ranges { get; set; }
        bool IsRange(string hexcode);
    }
}
