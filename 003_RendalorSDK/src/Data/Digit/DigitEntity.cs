/*
 * Internal, serializable form of a drawable element once its font has been resolved to a
 * FontEntity. It holds the content, error correction level, position and an inversion choice.
 */
#region

using System;
using System.Drawing;
using System.Drawing.Imaging;
using Rendalor.SDK.Enum;

#endregion

namespace Rendalor.SDK.Data.Digit
{
    [Serializable]
    internal class DigitEntity
    {
        #region

        public string Data { get; set; }
        public Object DataExt { get; set; }
        public Bitmap DataImage { get; set; }
        public ErrorCorrectionLevel ErrorCorrectionLevel { get; set; }
        public FontEntity FontEntity { get; set; }

        /// <summary>
        /// Always 0x80, whatever InvertColor holds; the two are separate members and nothing here
        /// links them.
        /// </summary>
        public byte Invert
        {
            get
            {
                return 0x80;
            }
        }

        public bool InvertColor { get; set; }

        public uint X { get; set; }

        public uint Y { get; set; }

        #endregion
    }
}
