/*
 * QR error correction levels L, M, Q and H, numbered 0 to 3 from weakest to strongest.
 */
namespace Rendalor.SDK.Common.QRCode
{
// ReSharper disable once InconsistentNaming
    internal enum ErrorCorrectionLevel
    {
        L = 0,
        M = 1,
        Q = 2,
        H = 3
    }
}
