/*
 * Exposes digit data conversion and price checks, and resolves a FontEntity from a Font alone or
 * paired with a Feild.
 */
using Rendalor.SDK.Enum;

namespace Rendalor.SDK.Data.Digit
{
    internal interface IDigitService
    {
        string GetDigitData(DigitEntity digit);

       

        FontEntity GetFontEntity(Font font);

        FontEntity GetFontEntity(Feild feild, Font font);

        bool IsCorrectPriceData(DigitEntity digit);
    }
}
