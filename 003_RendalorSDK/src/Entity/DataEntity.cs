/*
 * Public, mutable description of one element to draw on a tag, carrying its content as text, an
 * arbitrary object or a bitmap, plus placement and style. It has no logic, so unset properties
 * stay at their defaults.
 */
#region

using System;
using System.Drawing;
using Rendalor.SDK.Enum;
using Font = Rendalor.SDK.Enum.Font;

#endregion

namespace Rendalor.SDK.Entity
{
    public sealed class DataEntity
    {
        #region  Fields

        public string Data { get; set; }
        public Object DataExt { get; set; }
        public Bitmap DataImage { get; set; }
        public Point Start { get; set; }
        public Point End { get; set; }
        public Feild Feild { get; set; }
        public Font Font { get; set; }
        public ErrorCorrectionLevel ErrorCorrectionLevel { get; set; }
        public uint Index { get; set; }
        public bool InvertColor { get; set; }
        public uint X { get; set; }

        public uint Y { get; set; }

        #endregion
    }
}
