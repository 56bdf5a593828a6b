/*
 * Turns a DigitEntity into the pieces its encoding needs: hex strings for data, coordinates, font
 * and barcode size, a byte length, and checks for barcode extension and price validity.
 */
namespace Rendalor.SDK.Data.Digit
{
    internal interface IDigitRepository
    {
        string GetBarCodeSize(DigitEntity digit);
        string GetCoordinate(DigitEntity digit);
        string GetDigitData(DigitEntity digit);
        string GetFontSize(DigitEntity digit);
        string GetHexData(DigitEntity digit);

        byte GetLength(DigitEntity digit);

        bool IsBarCodeExt(DigitEntity digit);

        bool IsCorrectPriceData(DigitEntity digit);
    }
}
