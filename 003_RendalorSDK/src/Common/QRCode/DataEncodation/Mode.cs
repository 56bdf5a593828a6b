/*
 * QR data modes whose values 1, 2, 4 and 8 match the standard's four-bit mode indicators.
 */
namespace Rendalor.SDK.Common.QRCode.DataEncodation
{
    internal enum Mode
    {
        Numeric = 1,
        Alphanumeric = 2,
        EightBitByte = 4,
        Kanji = 8
    }
}
