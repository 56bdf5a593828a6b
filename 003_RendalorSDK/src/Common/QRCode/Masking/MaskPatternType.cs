/*
 * The eight QR mask patterns, numbered 0 to 7 to match the standard's mask pattern reference for
 * each one.
 */
namespace Rendalor.SDK.Common.QRCode.Masking
{
    /// <summary>
    /// Eight types of mask patterns which have been defined in JIS X0510:2004.
    /// </summary>
    internal enum MaskPatternType
    {
        Type0 = 0,
        Type1 = 1,
        Type2 = 2,
        Type3 = 3,
        Type4 = 4,
        Type5 = 5,
        Type6 = 6,
        Type7 = 7
    }
}
