/*
 * Encodes a QR code from a QREntity and writes it out as hex: a flag byte, a start coordinate, an
 * end coordinate derived from the matrix size, then the module bitmap packed eight cells per byte.
 * The entity's font picks the QR version, and its error level is mapped onto the encoder library's
 * level. When the data does not fit that version, encoding ends in an SdkException. Each row is
 * padded to a multiple of eight columns before packing, and InvertColor flips every cell, padding
 * included.
 */
using System;
using System.Text;
using Rendalor.SDK.Common;
using Rendalor.SDK.Common.QRCode;
using Rendalor.SDK.Enum;
using Rendalor.SDK.Exceptions;

using ErrorCorrectionLevel = Rendalor.SDK.Common.QRCode.ErrorCorrectionLevel;
using Font = Rendalor.SDK.Enum.Font;

namespace Rendalor.SDK.Data.QRcode.Impl
{
    internal class QRcodeRepository : IQRcodeRepository
    {
        #region Public Methods

        public string GetEndCoordinate(QREntity qrEntity, uint width, uint heigth)
        {
            // Built from X, Y and the matrix height and width minus one; a version 1 code passes
            // 20 and 20.
            ICoordinate coordinate = new CoordinateImpl(qrEntity.X, qrEntity.Y, heigth - 1, width - 1);
            return coordinate.ToString();
        }

        public string GetHexData(QREntity qrEntity)
        {
            int realWidth;
            QrCode qrCode = GetQRCodeData(qrEntity);
            uint width = Convert.ToUInt32(qrCode.Matrix.Width);
            uint heigth = Convert.ToUInt32(qrCode.Matrix.Height);
            string pointHexData = PointerFun(qrEntity, qrCode, out realWidth);
            var strBuilder = new StringBuilder();
            // The output order is fixed: the flag as two hex digits (FE), the start coordinate,
            // the end coordinate, then the bitmap hex.
            strBuilder.Append(qrEntity.Flag.ToString("X2"));
            strBuilder.Append(GetStartCoordinate(qrEntity));
            strBuilder.Append(GetEndCoordinate(qrEntity, width, heigth));
            strBuilder.Append(pointHexData);
            return strBuilder.ToString();
        }

        public string GetStartCoordinate(QREntity qrEntity)
        {
            ICoordinate coordinate = new Coordinate(qrEntity.X, qrEntity.Y);
            return coordinate.ToString();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Maps the SDK's error-correction enum onto the library enum member with the same letter;
        /// a value matching none of L, M, Q or H yields L.
        /// </summary>
        private static ErrorCorrectionLevel GetErrorCorrectionLevel(Enum.ErrorCorrectionLevel errorLevel)
        {
            ErrorCorrectionLevel level = ErrorCorrectionLevel.L;
            if (errorLevel.Equals(Enum.ErrorCorrectionLevel.L))
            {
                level = ErrorCorrectionLevel.L;
            }
            if (errorLevel.Equals(Enum.ErrorCorrectionLevel.M))
            {
                level = ErrorCorrectionLevel.M;
            }
            if (errorLevel.Equals(Enum.ErrorCorrectionLevel.Q))
            {
                level = ErrorCorrectionLevel.Q;
            }
            if (errorLevel.Equals(Enum.ErrorCorrectionLevel.H))
            {
                level = ErrorCorrectionLevel.H;
            }
            return level;
        }

        private static QrCode GetQRCodeData(QREntity qrEntity)
        {
            QRData qrData = GetQRCodeToHex(qrEntity);
            ErrorCorrectionLevel errorLevel = GetErrorCorrectionLevel(qrEntity.ErrorCorrectionLevel);
            var encoder = new QrEncoder(ErrorCorrectionLevel.M);
            QrCode qrCode;
            // TryEncode is asked for the version chosen by the font; when it returns false, an
            // SdkException with Result.InvalidData reports the data and that version.
            if (!encoder.TryEncode(qrEntity.Data, errorLevel, qrData.VersionNum, out qrCode))
            {
                throw new SdkException(Result.InvalidData, "QR code data {0} does not fit version {1}", qrEntity.Data, qrData.VersionNum);
            }
            return qrCode;
        }

        /// <summary>
        /// Maps the entity's font to QR version 1 through 11 with its module size; any other font
        /// falls back to version 1 at 21 by 21. GetQRCodeData reads VersionNum from the result.
        /// </summary>
        private static QRData GetQRCodeToHex(QREntity qrEntity)
        {
            if (qrEntity.FontEntity.Font.Equals(Font.q21px))
            {
                return new QRData { Height = 21, Width = 21, VersionNum = 1 };
            }
            if (qrEntity.FontEntity.Font.Equals(Font.q25px))
            {
                return new QRData { Height = 25, Width = 25, VersionNum = 2 };
            }
            if (qrEntity.FontEntity.Font.Equals(Font.q29px))
            {
                return new QRData { Height = 29, Width = 29, VersionNum = 3 };
            }
            if (qrEntity.FontEntity.Font.Equals(Font.q33px))
            {
                return new QRData { Height = 33, Width = 33, VersionNum = 4 };
            }
            if (qrEntity.FontEntity.Font.Equals(Font.q37px))
            {
                return new QRData { Height = 37, Width = 37, VersionNum = 5 };
            }
            if (qrEntity.FontEntity.Font.Equals(Font.q41px))
            {
                return new QRData { Height = 41, Width = 41, VersionNum = 6 };
            }
            if (qrEntity.FontEntity.Font.Equals(Font.q45px))
            {
                return new QRData { Height = 57, Width = 45, VersionNum = 7 };
            }
            if (qrEntity.FontEntity.Font.Equals(Font.q49px))
            {
                return new QRData { Height = 49, Width = 49, VersionNum = 8 };
            }
            if (qrEntity.FontEntity.Font.Equals(Font.q53px))
            {
                return new QRData { Height = 53, Width = 53, VersionNum = 9 };
            }
            if (qrEntity.FontEntity.Font.Equals(Font.q57px))
            {
                return new QRData { Height = 57, Width = 57, VersionNum = 10 };
            }
            if (qrEntity.FontEntity.Font.Equals(Font.q61px))
            {
                return new QRData { Height = 61, Width = 61, VersionNum = 11 };
            }
            return new QRData { Height = 21, Width = 21, VersionNum = 1 };
        }

        /// <summary>
        /// Turns the matrix into hex one row after another. Each row is padded on the right to a
        /// multiple of eight columns and packed eight cells per byte, with the first cell in the
        /// most significant bit. The padded width is returned through _realwidth.
        /// </summary>
        private static string PointerFun(QREntity qrEntity, QrCode qrCode, out int _realwidth)
        {
            string hexdata = string.Empty;
            var bits = qrCode.Matrix.InternalArray;
            int width = 0;
            // Example: a 21-column matrix gives (21 / 8 + 1) * 8 = 24 columns, so each row gets
            // three padding cells.
            if (qrCode.Matrix.Width % 8 != 0)
            {
                width = ((qrCode.Matrix.Width / 8) + 1) * 8;
            }
            else
            {
                width = qrCode.Matrix.Width;
            }
            // The buffer holds Width times the padded width cells while the loop runs over Height
            // rows; QR matrices are square, so the two agree. For 21 by 21 that is 504 cells,
            // which pack into 63 bytes, or 126 hex characters.
            var data = new byte[qrCode.Matrix.Width * width];
            int arrayIndex = 0;
            for (int y = 0; y < qrCode.Matrix.Height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    if (!qrEntity.InvertColor)
                    {
                        if (x < qrCode.Matrix.Width)
                        {
                            // A set module (true) becomes 1 and padding becomes 0; with
                            // InvertColor both are flipped, so padding becomes 1.
                            data[arrayIndex++] = (byte)((bool)bits.GetValue(x, y) ? 1 : 0);
                        }
                        else
                        {
                            data[arrayIndex++] = 0;
                        }
                    }
                    else
                    {
                        if (x < qrCode.Matrix.Width)
                        {
                            data[arrayIndex++] = (byte)((bool)bits.GetValue(x, y) ? 0 : 1);
                        }
                        else
                        {
                            data[arrayIndex++] = 1;
                        }
                    }
                }
            }
            for (int i = 0; i < data.Length; i += 8)
            {
                byte total = 0;
                for (int j = 0; j < 8; j++)
                {
                    // The subtraction binds before the shift, so cell j goes to bit 7 - j; for
                    // example, cells 1,0,1,1,0,0,0,0 give 0xB0.
                    total += (byte)(data[i + j] << 7 - j);
                }
                hexdata += total.ToString("X2");
            }
            _realwidth = width;
            return hexdata;
        }
        #endregion
    }
}
