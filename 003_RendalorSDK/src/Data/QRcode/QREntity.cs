/*
 * Inputs for one QR code: the text, the error level, the font that picks the version, the position
 * and color inversion. Flag is fixed at 0xFE and starts the hex output.
 */
using Rendalor.SDK.Data.Digit;
using Rendalor.SDK.Enum;

namespace Rendalor.SDK.Data.QRcode
{
    internal class QREntity
    {
        #region Public Properties

        public string Data { get; set; }

        public ErrorCorrectionLevel ErrorCorrectionLevel { get; set; }

        public byte Flag
        {
            get { return 0xFE; }
        }

        public FontEntity FontEntity { get; set; }

        public bool InvertColor { get; set; }

        public uint X { get; set; }

        public uint Y { get; set; }

        #endregion
    }
}
