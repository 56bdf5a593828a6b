/*
 * Builds the module matrix of a QR code at a fixed version. The encoding itself is ZXing.Net's.
 */
using System.Collections.Generic;
using ZXing;
using ZXing.QrCode.Internal;

namespace Rendalor.SDK.Common.QRCode
{
    internal class QrEncoder
    {
        private readonly ErrorCorrectionLevel _level;

        public QrEncoder(ErrorCorrectionLevel level)
        {
            _level = level;
        }

        /// <summary>
        /// False, with a null qrCode, when the content does not fit the version.
        /// </summary>
        public bool TryEncode(string content, ErrorCorrectionLevel level, int version, out QrCode qrCode)
        {
            var hints = new Dictionary<EncodeHintType, object> { { EncodeHintType.QR_VERSION, version } };
            try
            {
                var matrix = Encoder.encode(content, ToZxing(level), hints).Matrix;
                var modules = new bool[matrix.Width, matrix.Height];
                for (int x = 0; x < matrix.Width; x++)
                {
                    for (int y = 0; y < matrix.Height; y++)
                    {
                        modules[x, y] = matrix[x, y] == 1;
                    }
                }
                qrCode = new QrCode(new BitMatrix(modules));
                return true;
            }
            catch (ZXing.WriterException)
            {
                qrCode = null;
                return false;
            }
        }

        private static ZXing.QrCode.Internal.ErrorCorrectionLevel ToZxing(ErrorCorrectionLevel level)
        {
            switch (level)
            {
                case ErrorCorrectionLevel.M:
                    return ZXing.QrCode.Internal.ErrorCorrectionLevel.M;
                case ErrorCorrectionLevel.Q:
                    return ZXing.QrCode.Internal.ErrorCorrectionLevel.Q;
                case ErrorCorrectionLevel.H:
                    return ZXing.QrCode.Internal.ErrorCorrectionLevel.H;
                default:
                    return ZXing.QrCode.Internal.ErrorCorrectionLevel.L;
            }
        }
    }

    internal class QrCode
    {
        public QrCode(BitMatrix matrix)
        {
            Matrix = matrix;
        }

        public BitMatrix Matrix { get; private set; }
    }

    /// <summary>
    /// Modules of a QR code, InternalArray[x, y] true for a dark one.
    /// </summary>
    internal class BitMatrix
    {
        public BitMatrix(bool[,] internalArray)
        {
            InternalArray = internalArray;
        }

        public bool[,] InternalArray { get; private set; }

        public int Width
        {
            get { return InternalArray.GetLength(0); }
        }

        public int Height
        {
            get { return InternalArray.GetLength(1); }
        }
    }
}
