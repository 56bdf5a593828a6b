using System;
using System.Drawing;
using System.Drawing.Imaging;
using Rendalor.SDK.Common.Imaging;
using Xunit;

namespace Rendalor.Tests
{
    public class ImageReaderTests
    {
        [Fact]
        public void ImageBecomesOneBitPerPixelOfTheLabelSize()
        {
            var data = ImageReader.GetImageData(0, ServerTests.Checkers(20, 2));

            // Type 0 is 212 x 104: rows of 27 bytes, dark pixels 1, cells past the image 0.
            Assert.Equal(27 * 104 * 2, data.Length);
            Assert.StartsWith("FF00" + new string('0', 50) + "FF00", data);
            Assert.Equal(new string('0', 27 * 102 * 2), data.Substring(27 * 2 * 2));

            // A large image of three grays: the threshold falls between 120 and 200, so the label's
            // corner, at 50 and 120, is all dark.
            var large = new Bitmap(800, 600, PixelFormat.Format24bppRgb);
            using (var graphics = Graphics.FromImage(large))
            {
                graphics.Clear(Color.FromArgb(200, 200, 200));
                graphics.FillRectangle(new SolidBrush(Color.FromArgb(120, 120, 120)), 0, 0, 600, 600);
                graphics.FillRectangle(new SolidBrush(Color.FromArgb(50, 50, 50)), 0, 0, 100, 600);
            }
            Assert.Equal(new string('F', 27 * 104 * 2), ImageReader.GetImageData(0, large));
        }

        [Fact]
        public void GrayscaleCopyHasAGrayPaletteAndATextPreview()
        {
            var gray = ImageReader.CreateGrayscaleImage(4, 4);
            Assert.Equal(PixelFormat.Format8bppIndexed, gray.PixelFormat);
            Assert.Equal(Color.FromArgb(200, 200, 200).ToArgb(), gray.Palette.Entries[200].ToArgb());
            Assert.Throws<ArgumentException>(() => ImageReader.SetGrayscalePalette(new Bitmap(2, 2, PixelFormat.Format24bppRgb)));

            var source = new Bitmap(2, 1, PixelFormat.Format24bppRgb);
            source.SetPixel(0, 0, Color.Black);
            source.SetPixel(1, 0, Color.White);
            Assert.Equal(". " + Environment.NewLine, ImageReader.RGB2Gray(source));
        }
    }
}
