namespace Rendalor.SDK.Enum
{
    /// <summary>
    /// QR error correction level of a QRCode element, weakest first.
    /// </summary>
    public enum ErrorCorrectionLevel
    {
        L,
        M,
        Q,
        H
    }
}
