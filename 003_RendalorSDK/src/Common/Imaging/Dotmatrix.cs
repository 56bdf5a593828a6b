/*
 * Packs a bitmap one bit per pixel, a dark pixel being 1, each row padded to whole bytes, and
 * writes the bytes as hex.
 */
using System.Drawing;
using System.Text;

namespace Rendalor.SDK.Common.Imaging
{
    internal static class Dotmatrix
    {
        public static string PointerFun(Bitmap bitmap)
        {
            var sb = new StringBuilder();
            for (int y = 0; y < bitmap.Height; y++)
            {
                for (int x = 0; x < bitmap.Width; x += 8)
                {
                    byte total = 0;
                    for (int j = 0; j < 8 && x + j < bitmap.Width; j++)
                    {
                        if (bitmap.GetPixel(x + j, y).GetBrightness() < 0.5f)
                        {
                            total |= (byte)(0x80 >> j);
                        }
                    }
                    sb.Append(total.ToString("X2"));
                }
            }
            return sb.ToString();
        }
    }
}
