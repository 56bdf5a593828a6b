/*
 * Turns an image file into hex: a flag byte, the packed start and end coordinates, then the
 * dot-matrix bytes from Dotmatrix.PointerFun. GetBitmapData loads the file and, when it holds more
 * than 400 bytes of one-bit dots, scales it to roughly that size, saves it as a JPEG and loads it
 * again. Every failure reaches the caller as an SdkException.
 */
using System;
using System.Drawing;
using Rendalor.SDK.Common.Imaging;
using Rendalor.SDK.Data.Image;
using Rendalor.SDK.Exceptions;

namespace Rendalor.SDK.Data.Image.Impl
{
    internal class ImageRepository : IImageRepository
    {
        public virtual string GetEndCoordinate(ImageEntity image, uint width, uint heigth)
        {
            // CoordinateImpl adds its height to X and its width to Y, so the swapped arguments
            // give X+width-1 and Y+height-1; e.g. a 40x16 image at 0,0 ends at 39,15, printed
            // "27000F".
            return new CoordinateImpl(image.X, image.Y, (heigth - 1), (width - 1)).ToString();
        }

        public virtual string GetHexData(ImageEntity image)
        {
            try
            {
                Bitmap bitmapData = GetBitmapData(image);
                string hexByte = Dotmatrix.PointerFun(bitmapData);
                // Sizes are read before the bitmap is disposed, since it cannot be queried
                // afterwards.
                uint imageWidth = Convert.ToUInt32(bitmapData.Width);
                uint imageHeight = Convert.ToUInt32(bitmapData.Height);
                bitmapData.Dispose();
                var hexData = new System.Text.StringBuilder();
                hexData.Append(image.Flag.ToString("X2"));
                hexData.Append(GetStartCoordinate(image));
                hexData.Append(GetEndCoordinate(image, imageWidth, imageHeight));
                hexData.Append(hexByte);
                return hexData.ToString();
            }
            catch (Exception e)
            {
                throw new SdkException("Image caused an exception.", e);
            }
        }

        public virtual string GetStartCoordinate(ImageEntity image)
        {
            return new Coordinate(image.X, image.Y).ToString();
        }

        /// <summary>
        /// The caller owns and disposes the returned bitmap; everything opened here is disposed in
        /// finally.
        /// </summary>
        internal static Bitmap GetBitmapData(ImageEntity image)
        {
            System.IO.FileStream fileStream = null;
            System.Drawing.Graphics graphics = null;
            System.Drawing.Image dotMatrixImage = null;
            Bitmap newImage = null;
            try
            {
                fileStream = new System.IO.FileStream(image.Data, System.IO.FileMode.Open, System.IO.FileAccess.Read,
                                                      System.IO.FileShare.ReadWrite);
                dotMatrixImage = System.Drawing.Image.FromStream(fileStream, true);
                double dotMatrixWidth = dotMatrixImage.Width;
                double dotMatrixHeight = dotMatrixImage.Height;
                // Height is rounded down to a multiple of 8 for the size test only; e.g. 50x20
                // counts as 50x16, which is 100 bytes, and is returned unscaled at full height.
                var remainder = dotMatrixHeight%8;
                if (Math.Abs(remainder) > 0)
                {
                    dotMatrixHeight -= remainder;
                }
                if (dotMatrixWidth*dotMatrixHeight/8 <= 400)
                {
                    // A copy is returned so the stream and source image can be disposed in
                    // finally.
                    return new Bitmap(dotMatrixImage);
                }

                // Solves w*h = 3200 dots (400 bytes) at the same aspect ratio; e.g. 200x100 gives
                // height sqrt(1600) = 40 and width 80.
                var newDotMatrixHeight = Math.Sqrt(3200*(dotMatrixHeight/dotMatrixWidth));
                double newremainder = newDotMatrixHeight%8;
                // Rounds the new height down to a multiple of 8, e.g. 45.2 to 40; a height below 8
                // becomes 0 and the Bitmap constructor then fails.
                if (Math.Abs(newDotMatrixHeight) > 0)
                {
                    newDotMatrixHeight -= newremainder;
                }
                double newDotMatrixWidth = (dotMatrixWidth/dotMatrixHeight)*newDotMatrixHeight;

                int usefulDotMatrixWidth = Convert.ToInt32(newDotMatrixWidth);
                int usefulDotMatrixHeight = Convert.ToInt32(newDotMatrixHeight);

                newImage = new Bitmap(usefulDotMatrixWidth, usefulDotMatrixHeight);

                graphics = Graphics.FromImage(newImage);
                graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                graphics.Clear(Color.White);
                graphics.DrawImage(dotMatrixImage,
                                   new Rectangle(0, 0, newImage.Width, newImage.Height),
                                   new Rectangle(0, 0, dotMatrixImage.Width, dotMatrixImage.Height),
                                   GraphicsUnit.Pixel);

                // The same fixed file under the common application data folder is overwritten by
                // each resize.
                var path = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                var tempPath = path + "\\Halation\\temp.jpg";
                var directoryName = System.IO.Path.GetDirectoryName(tempPath);
                if (directoryName != null && !System.IO.Directory.Exists(directoryName))
                {
                    System.IO.Directory.CreateDirectory(directoryName);
                }

                newImage.Save(tempPath, System.Drawing.Imaging.ImageFormat.Jpeg);
                // The saved JPEG is reloaded through this method, so it passes the size check
                // again.
                return GetBitmapData(new ImageEntity {Data = tempPath});
            }
            catch (Exception e)
            {
                // Any failure, whether a bad path, an unreadable image or a resize error, is
                // reported as InvalidFilePath.
                throw new SdkException(Result.InvalidFilePath, e.ToString());
            }
            finally
            {
                if (fileStream != null)
                {
                    fileStream.Dispose();
                }
                if (graphics != null)
                {
                    graphics.Dispose();
                }
                if (newImage != null)
                {
                    newImage.Dispose();
                }
                if (dotMatrixImage != null)
                {
                    dotMatrixImage.Dispose();
                }
            }
        }
    }
}
