/*
 * The three states a QR matrix cell can hold: None, NoMask and Data, numbered 0 to 2.
 */
namespace Rendalor.SDK.Common.QRCode
{
    internal enum MatrixStatus
    {
        None = 0,
        NoMask = 1,
        Data = 2
    }
}
