/*
 * Turns a bitmap into the packed one-bit hex data that a label model expects. The static
 * constructor reads each model's TypeID, name, width and height from the embedded TagType.xml
 * once. GetImageData looks up the model, gets an Otsu threshold from GetImageAvgValue, and reads
 * the 24-bit pixels. It then writes one bit per pixel row by row, padding each row to a multiple
 * of 8, and packs the bits into hex with ByteArrayToHexString. RGB2Gray, CreateGrayscaleImage and
 * SetGrayscalePalette make an 8-bit grayscale copy and a text preview. The PNG hex helpers encode
 * and decode whole images.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml.Linq;
using Rendalor.SDK.Common.Utilities;
using Rendalor.SDK.Entity;
using Rendalor.SDK.Exceptions;

namespace Rendalor.SDK.Common.Imaging
{
    /// <summary>
    /// 图像处理类
    /// </summary>
    public static class ImageReader
    {
        private const string RESOURCE_NAME = "TagType.xml";
        /// <summary>
        /// Filled once by the static constructor and only searched afterwards.
        /// </summary>
        private static readonly List<TagTypeEntity> TAG_TYPE_LIST;

        static ImageReader()
        {
            TAG_TYPE_LIST = InitTagTypeList();
        }

        /// <summary>
        /// 类型初始化
        /// </summary>
        private static List<TagTypeEntity> InitTagTypeList()
        {
            try
            {
                var root = EmbeddedResources.GetXmlElement(RESOURCE_NAME);
                var elements = root.Elements("Item").ToList();
                var list = new List<TagTypeEntity>();
                foreach (var item in elements)
                {
                    list.Add(new TagTypeEntity()
                    {
                        TypeID = int.Parse(item.Attribute("TypeID").Value),
                        TypeName = item.Attribute("TypeName").Value,
                        Height = int.Parse(item.Attribute("Height").Value),
                        Width = int.Parse(item.Attribute("Width").Value)
                    });
                }
                return list;
            }
            catch (Exception e)
            {
                // This runs from the static constructor, so a bad resource appears as a
                // TypeInitializationException on the first use of ImageReader, with this
                // SdkException inside it.
                throw new SdkException("TagType.Xml资源配置不正确", e);
            }
        }

        /// <summary>
        /// 图片转二进制数据
        /// </summary>
        /// <param name="tagType">标签型号</param>
        /// <param name="dataImage">图片</param>
        public static string GetImageData(int tagType, Bitmap dataImage)
        {
            var sb = new StringBuilder();
            // With duplicate TypeIDs, the first entry in the XML wins.
            var tagTypeEntity = TAG_TYPE_LIST.Find(x => x.TypeID == tagType);
            if (tagTypeEntity == null)
            {
                throw new SdkException("标签类型未配置");
            }
            var width = tagTypeEntity.Width;
            var height = tagTypeEntity.Height;
            var imageWidth = dataImage.Width;
            var imageHeight = dataImage.Height;
            // Rounds the width up to whole bytes. For example, width 212 gives 208 + 8 = 216 bits,
            // which is 27 bytes per row; width 200 stays 200.
            var newW = width / 8 * 8 + ((width % 8 == 0) ? 0 : 8);//补8位
            // The model size sets the output size. Image pixels beyond it are cut off, and model
            // cells beyond the image get a 0 bit, the same value as a pixel brighter than the
            // threshold.
            var newH = tagTypeEntity.Height;
            var thrs = GetImageAvgValue(dataImage);
            var rect = new Rectangle(0, 0, imageWidth, imageHeight);
            // Format24bppRgb stores each pixel as B, G, R, which is why offset +2 is red. Rows are
            // addressed through Stride because it can include padding past width * 3.
            var imgData = dataImage.LockBits(rect, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
            //获得图像数据的入口地址。
            IntPtr ptr = imgData.Scan0;                //扫描线的长度。
            int absBytes = imgData.Stride * imgData.Height;  //申请数组接收数据。
            var srcData = new byte[absBytes];
            Marshal.Copy(ptr, srcData, 0, absBytes);
            for (int y = 0; y < newH; y++)
            {
                for (int x = 0; x < newW; x++)
                {
                    if (x >= imageWidth || y >= imageHeight)
                    {
                        sb.Append("0");
                        continue;
                    }
                    int i = x * 3;
                    // Weighted luminance; for example, pure red (255, 0, 0) gives 255 * 0.299 =
                    // 76.
                    var value = (byte)(srcData[y * imgData.Stride + i + 2] * 0.299 + srcData[y * imgData.Stride + i + 1] * 0.587 + srcData[y * imgData.Stride + i] * 0.114);
                    // A pixel at or below the threshold becomes 1 and a brighter one becomes 0.
                    // With a threshold of 120, red at 76 gives "1".
                    sb.Append(value > thrs ? "0" : "1");
                }
            }
            dataImage.UnlockBits(imgData);
            // The bit string is newW * newH characters long, always a multiple of 8, so no bits
            // are dropped when packing.
            return ByteArrayToHexString(sb.ToString());
        }

        /// <summary>
        /// RGB图像转灰度图
        /// </summary>
        public static string RGB2Gray(Bitmap srcBitmap)
        {
            // Returns a text picture with one line per row, where a pixel of exactly 255 is a
            // space and every other value is a dot (254 gives a dot). The gray values are also
            // written into an 8-bit bitmap, which is then disposed.
            var sb = new StringBuilder();
            var width = srcBitmap.Width;
            var height = srcBitmap.Height;
            var rect = new Rectangle(0, 0, width, height);
            // 锁定原图的内存块，读取内存块的字节数组
            var srcData = srcBitmap.LockBits(rect, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
            var grayBitmap = CreateGrayscaleImage(width, height);
            var grayData = grayBitmap.LockBits(rect, ImageLockMode.ReadWrite, PixelFormat.Format8bppIndexed);
            var srcPtr = srcData.Scan0;
            var grayPtr = grayData.Scan0;

            var srcBytes = srcData.Stride * height;
            var srcValues = new byte[srcBytes];
            var grayBytes = grayData.Stride * height;
            var grayValues = new byte[grayBytes];

            Marshal.Copy(srcPtr, srcValues, 0, srcBytes);
            // The gray buffer is read first so that its row padding bytes are kept when the whole
            // buffer is written back.
            Marshal.Copy(grayPtr, grayValues, 0, grayBytes);

            for (int y = 0; y < height; y++)
            {
                var item = new StringBuilder();
                for (int x = 0; x < width; x++)
                {
                    var i = x * 3;
                    var value = (byte)(srcValues[y * srcData.Stride + i + 2] * 0.299 + srcValues[y * srcData.Stride + i + 1] * 0.587 + srcValues[y * srcData.Stride + i] * 0.114);
                    grayValues[y * grayData.Stride + x] = value;
                    item.Append(value == 255 ? " " : ".");
                }
                sb.AppendLine(item.ToString());
            }

            Marshal.Copy(grayValues, 0, grayPtr, grayBytes);

            srcBitmap.UnlockBits(srcData);
            grayBitmap.UnlockBits(grayData);
            grayBitmap.Dispose();

            return sb.ToString();
        }

        /// <summary>
        /// 创建灰度图像
        /// </summary>
        public static Bitmap CreateGrayscaleImage(int width, int height)
        {
            // Indexed bitmaps need a palette, so without SetGrayscalePalette the index values
            // would not stand for gray levels.
            var grayImg = new Bitmap(width, height, PixelFormat.Format8bppIndexed);
            SetGrayscalePalette(grayImg);
            return grayImg;
        }

        /// <summary>
        /// 设置灰度图的灰度调色板
        /// </summary>
        public static void SetGrayscalePalette(Bitmap srcImg)
        {
            // check pixel format
            if (srcImg.PixelFormat != PixelFormat.Format8bppIndexed)
                throw new ArgumentException();
            // get palette
            var cp = srcImg.Palette;
            // init palette
            for (int i = 0; i < 256; i++)
            {
                // Entry i becomes gray (i, i, i), so each index equals its brightness. Palette
                // returns a copy, which is why cp is assigned back afterwards.
                cp.Entries[i] = Color.FromArgb(i, i, i);
            }
            // set palette back
            srcImg.Palette = cp;
        }

        /// <summary>
        /// 最大类间方差法获取二值化图像的阈值
        /// </summary>
        private static int GetImageAvgValue(Bitmap img)
        {
            // Otsu's method. For each cut i, gray values up to i form the foreground and the rest
            // the background, and the i that maximises pf * pb * (mean0 - mean1)^2 is kept.
            int threshold = 1;//定义阈值
            var bitcount = new int[256];//定义灰度直方图数组
            int j, i;
            for (i = 0; i < 256; ++i) bitcount[i] = 0;
            int min = 255, max = 0;//定义此图的最大和最小灰度值
            // Skips the outer one-pixel border. An image 2 pixels or less in width or height
            // therefore counts nothing and gets the default of 60. Gray here uses integer weights
            // 30/59/11, not the float weights used in GetImageData.
            for (i = 1; i < img.Width - 1; i++)//遍历图像数组
            {
                for (j = 1; j < img.Height - 1; ++j)
                {
                    Color point = img.GetPixel(i, j);//获取指定位置像素值
                    int gray = (point.G * 59 + point.R * 30 + point.B * 11) / 100;//计算该点的灰度值
                    bitcount[gray]++;//并记录到灰度直方图中
                    if (gray > max)
                        max = gray;//记录最大灰度值
                    if (gray < min)
                        min = gray;//记录最小灰度值
                }
            }
            // w0 holds the sum of all gray values and s0 the running sum of the foreground.
            double w0 = 0, s0 = 0; int s1 = 0;
            for (i = 0; i <= 255; ++i)
            {
                w0 += i * bitcount[i];//求灰度值总和
                s1 += bitcount[i];//求像素总和
            }
            if (s1 == 0) return 60;//图像数据异常则直接返回默认值
            double sb = -1;//初始化最大类间方差
            int pf = 0;//初始化前景像素总和
            for (i = 0; i < 255; ++i)
            {
                pf += bitcount[i];//求当前前景像素总数
                if (pf == 0) continue;//跳过前景像素数为0的情况
                int pb = s1 - pf;//根据前景像素总数初始化背景像素总数
                if (pb == 0) break;//前面的结果已保证差值不等于0，若背景像素总数为0，证明灰度值的变化仅仅在于i,继续相减没有意义，跳出循环。
                s0 += i * bitcount[i];//求灰度值的前景总和
                double feng0 = s0 / pf;//前景平均灰度值
                double feng1 = (w0 - s0) / pb;//背景平均灰度值
                double pf_pb_fengdu = (double)pf * pb * (feng0 - feng1) * (feng0 - feng1);//最大类间方差的推导公式求解
                // Strict > keeps the first best cut. For example, with 100 pixels at 0 and 100 at
                // 255, i = 0 already gives 100 * 100 * 255^2, later cuts only tie, and the
                // threshold stays 0, so the dark pixels become 1.
                if (pf_pb_fengdu > sb)//求出最大类间方差
                {
                    sb = pf_pb_fengdu;
                    threshold = i;
                }
            }
            return threshold;//将阈值返回
        }

        /// <summary>
        /// 二进制字符串转为16进制字符串
        /// </summary>
        private static string ByteArrayToHexString(string data)
        {
            // Each group of 8 characters becomes one byte written as two hex digits, for example
            // "10100000" becomes "A0". Characters left over after the last full group are dropped.
            var result = new StringBuilder();
            for (int i = 0; i < data.Length / 8; i++)
            {
                result.AppendFormat("{0:X2}", Convert.ToInt32(data.Substring(i * 8, 8), 2));
            }
            return result.ToString().ToUpper();
        }

        /// <summary>
        /// Image转string
        /// </summary>
        private static string GetHexStringFromImage(Image imageToConvert)
        {
            // Encodes the image as PNG and writes each byte as two hex digits; a byte of 5 becomes
            // "05" through the pad.
            byte[] bytes;

            using (var ms = new MemoryStream())
            {
                imageToConvert.Save(ms, ImageFormat.Png);
                bytes = ms.ToArray();
            }
            var sb = new StringBuilder();

            foreach (var t in bytes)
            {
                var num = t.ToString("X");
                var hexValue = num.Length % 2 == 0 ? num : num.PadLeft(2, '0');
                sb.Append(hexValue);
            }
            return sb.ToString();
        }

        /// <summary>
        /// string转Image
        /// </summary>
        private static Image GetImageFromHexString(string hexSting)
        {
            // Reads two hex digits at a time back into bytes; an odd-length string throws at the
            // last Substring. The bytes are then decoded as an image.
            var length = hexSting.Length;
            var bytes = new List<byte>();
            for (var index = 0; index < length; index += 2)
            {
                var val = Convert.ToByte(hexSting.Substring(index, 2), 16);
                bytes.Add(val);
            }
            var bytesArray = bytes.ToArray();
            using (var stream = new MemoryStream(bytesArray))
            {
                return Image.FromStream(stream);
            }
        }
    }
}
