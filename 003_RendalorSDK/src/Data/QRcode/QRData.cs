/*
 * Pixel size and QR version chosen for a QR font; the repository reads only VersionNum.
 */
namespace Rendalor.SDK.Data.QRcode
{
    internal class QRData
    {
        #region Public Properties

        public uint Height { get; set; }

        public int VersionNum { get; set; }

        public uint Width { get; set; }

        #endregion
    }
}
