/*
 * Builds the hex payload for one digit entity and answers font lookups from a list read once from
 * the embedded Font.xml resource. GetDigitData hands image and QR code entries to separate
 * services. Every other entry gets a header of length byte, packed coordinate, style byte and, for
 * extended barcodes, a size byte, followed by the data from GetHexData. The base GetHexData
 * throws, so subclasses supply the text encoding. GetLength also calls it, so data is encoded
 * twice per call. A bad resource makes the static constructor fail, and every later use of the
 * type then throws TypeInitializationException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rendalor.SDK.Common.Coding;
using Rendalor.SDK.Common.Utilities;
using Rendalor.SDK.Exceptions;
using Rendalor.SDK.Factory;

namespace Rendalor.SDK.Data.Digit.Impl
{
    internal class BaseDigitRepository : IDigitRepository, IFontRepository
    {
        private const string DESCRIPTION = "Description";
        private const string FEILD = "Feild";
        private const string FONT_SIZE = "Font";
        private const string ITEM = "Item";
        private const string PLACEHOLDER = "0";
        private const string RESOURCE_NAME = "Font.xml";
        private const string STYLE = "Style";
        /// <summary>
        /// Shared by every instance and subclass; lookups take the first match, so a later Item
        /// with the same key is never found.
        /// </summary>
        private static readonly IList<FontEntity> FontList;

        static BaseDigitRepository()
        {
            FontList = InitFontList();
        }

        #region IDigitRepository 成员

        /// <summary>
        /// DataExt is turned into a string and parsed as a decimal number that must lie in 16..88;
        /// e.g. "32" passes and becomes "20". Non-numeric text fails the same way as an
        /// out-of-range value.
        /// </summary>
        public virtual string GetBarCodeSize(DigitEntity digit)
        {
            if (digit == null)
            {
                throw new SdkException(Result.Abord, "Digit entity is null");
            }
            uint x;
            var result = UInt32.TryParse(Convert.ToString(digit.DataExt), out x);
            if (!result)
            {
                throw new SdkException(Result.InvalidBarcodeSize, "barcode size must between 0x10~0x58");
            }
            if (x < 0x10 || x > 0x58)
            {
                throw new SdkException(Result.InvalidBarcodeSize, "barcode size must between 0x10~0x58");
            }
            return x.ToString("X2");
        }

        public virtual string GetCoordinate(DigitEntity digit)
        {
            if (digit == null)
            {
                throw new SdkException(Result.Fail, "Digit entity is null");
            }
            return new Coordinate(digit.X, digit.Y).ToString();
        }

        /// <summary>
        /// Order matters: image and QR code return early without any header, and Battery swaps the
        /// data before the length is measured.
        /// </summary>
        public virtual string GetDigitData(DigitEntity digit)
        {
            if (digit == null)
            {
                throw new SdkException(Result.Fail, "Digit entity is null");
            }
            //Image
            if (digit.FontEntity.Feild.Equals(Enum.Feild.Image))
            {
                // Image and QR code need a list entry matching both field and font; otherwise
                // InvalidFont is thrown before any file or data is read.
                var isExistsImage = GetFontEntity(digit.FontEntity.Feild, digit.FontEntity.Font);
                if (isExistsImage == null)
                {
                    throw new SdkException(Result.InvalidFont, "Image font {0} invalid",
                                           digit.FontEntity.Font.ToString());
                }
                return GetImageHexData(digit);
            }
            //QRcode
            if (digit.FontEntity.Feild.Equals(Enum.Feild.QRCode))
            {
                var isExistsQrcode = GetFontEntity(digit.FontEntity.Feild, digit.FontEntity.Font);
                if (isExistsQrcode == null)
                {
                    throw new SdkException(Result.InvalidFont, "QRcode font {0} invalid",
                                           digit.FontEntity.Font.ToString());
                }
                return GetQRcodeHexData(digit);
            }

            if (digit.FontEntity.Font.Equals(Enum.Font.Battery))
            {
                var isExistsBattery = GetFontEntity(digit.FontEntity.Feild, digit.FontEntity.Font);
                if (isExistsBattery == null)
                {
                    throw new SdkException(Result.InvalidFont, "Battery font {0} invalid",
                                           digit.FontEntity.Font.ToString());
                }
                // Battery entries always carry the single placeholder "0"; this writes into the
                // caller's entity, so its Data stays changed after the call.
                digit.Data = PLACEHOLDER;
            }

            var sb = new System.Text.StringBuilder();
            // When either font or field is None, no header is written and the result is only the
            // encoded data.
            if (!digit.FontEntity.Font.Equals(Enum.Font.None) && !digit.FontEntity.Feild.Equals(Enum.Feild.None))
            {
                sb.Append(GetLength(digit).ToString("X2"));
                sb.Append(GetCoordinate(digit));
                sb.Append(GetFontSize(digit));

                // Chosen by name: a font whose name contains "Ext" under a field whose name
                // contains "Barcode" adds one size byte after the style byte.
                if (IsBarCodeExt(digit))
                {
                    sb.Append(GetBarCodeSize(digit));
                }
            }

            sb.Append(GetHexData(digit));

            return sb.ToString();
        }

        #endregion

        #region IFontRepository 成员

        /// <summary>
        /// The three lookups return null when nothing matches; GetFontSize uses the result
        /// unchecked, so a font missing from the list ends there in a NullReferenceException.
        /// </summary>
        public FontEntity GetFontEntity(byte style)
        {
            return FontList.FirstOrDefault(p => p.Style.Equals(style));
        }

        public FontEntity GetFontEntity(Enum.Font font)
        {
            return FontList.FirstOrDefault(p => p.Font.Equals(font));
        }

        public FontEntity GetFontEntity(Enum.Feild feild, Enum.Font font)
        {
            return FontList.FirstOrDefault(p => p.Feild.Equals(feild) && p.Font.Equals(font));
        }

        #endregion

        /// <summary>
        /// The style byte is the font's list entry, raised by Invert when InvertColor is set; e.g.
        /// style 0x12 with Invert 0x40 prints "52". Lookup is by font alone, so the first entry for
        /// that font wins whatever its field.
        /// </summary>
        public virtual string GetFontSize(DigitEntity digit)
        {
            if (digit == null)
            {
                throw new SdkException(Result.Abord, "Digit entity is null");
            }

            Enum.Font font = digit.FontEntity.Font;
            FontEntity fontEntity = GetFontEntity(font);
            var style = fontEntity.Style;

            if (digit.InvertColor)
            {
                style += digit.Invert;
            }
            return style.ToString("X2");
        }

        /// <summary>
        /// Has no encoding of its own; each subclass overrides this, and both GetLength and
        /// GetDigitData depend on it.
        /// </summary>
        public virtual string GetHexData(DigitEntity digit)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Counts 4 plus the bytes of encoded data and caps at 0xF0; e.g. 10 hex chars are 5 bytes,
        /// giving 9, while 500 bytes give 0xF0. Null data is rejected; empty data gives 4.
        /// </summary>
        public virtual byte GetLength(DigitEntity digit)
        {
            if (digit.Data == null)
            {
                throw new SdkException("data is null");
            }
            int dataLen = GetHexData(digit).Length/2;
            var packLen = 4 + dataLen;
            var len = packLen > 0xF0 ? (byte) 0xF0 : (byte) packLen;
            return len;
        }

        public bool IsBarCodeExt(DigitEntity digit)
        {
            if (digit == null)
            {
                throw new SdkException(Result.Abord, "Digit.font entity is null");
            }
            Enum.Font font = digit.FontEntity.Font;
            Enum.Feild feild = digit.FontEntity.Feild;
            return font.ToString().Contains("Ext") && feild.ToString().Contains("Barcode");
        }

        /// <summary>
        /// True only for the Price field with data of at least one character from $, ¥, €, dot,
        /// digits and space; e.g. "$ 12.50" passes, "12,50" fails. The field is tested first, so
        /// null data throws only for Price entries.
        /// </summary>
        public bool IsCorrectPriceData(DigitEntity digit)
        {
            if (digit == null)
            {
                throw new SdkException(Result.Abord, "Digit.font entity is null");
            }
            var regex = new System.Text.RegularExpressions.Regex(@"^[\$¥€\.0-9 ]+$");
            return digit.FontEntity.Feild.Equals(Enum.Feild.Price) && regex.IsMatch(digit.Data);
        }

        /// <summary>
        /// Returns hex only for an Hline or Vline font under the Line field; every other case gives
        /// an empty string, which subclasses read as "use the text encoding". SdkExceptions are
        /// rethrown as new ones whose message is the original's full text.
        /// </summary>
        protected string GetLineHexData(DigitEntity digit)
        {
            try
            {
                if (digit == null)
                {
                    throw new SdkException(Result.InvalidArg, "digit is null");
                }
                if (digit.FontEntity == null)
                {
                    throw new SdkException(Result.InvalidFont, "font entity is null");
                }
                if (digit.FontEntity.Font.Equals(Enum.Font.Hline) || digit.FontEntity.Font.Equals(Enum.Font.Vline))
                {
                    if (digit.FontEntity.Feild.Equals(Enum.Feild.Line))
                    {
                        return Code.ConvertIntStringToHex(digit.Data);
                    }
                }
                return string.Empty;
            }
            catch (SdkException e)
            {
                throw new SdkException(e.ToString());
            }
        }

        private static string GetImageHexData(DigitEntity digit)
        {
            // A new service wraps the repository from Assembler on each call; only path and
            // position are copied, so the image's Flag keeps its default value.
            var image = new Image.Impl.ImageService(Assembler.CreateImageRepository());
            return image.GetHexData(new Image.ImageEntity {Data = digit.Data, X = digit.X, Y = digit.Y});
        }

        private static string GetQRcodeHexData(DigitEntity digit)
        {
            var qrcode = new QRcode.Impl.QRcodeService(Assembler.CreateQRcodeRepository());
            return
                qrcode.GetHexData(new QRcode.QREntity
                                      {
                                          Data = digit.Data,
                                          FontEntity = digit.FontEntity,
                                          ErrorCorrectionLevel = digit.ErrorCorrectionLevel,
                                          X = digit.X,
                                          Y = digit.Y
                                      });
        }

        private static string GetBitmapHexData(DigitEntity digit)
        {
            return string.Empty;
        }

        /// <summary>
        /// Each Item element becomes one FontEntity; a missing attribute leaves that property at
        /// its default, and any parse or lookup failure is wrapped in one SdkException.
        /// </summary>
        private static IList<FontEntity> InitFontList()
        {
            try
            {
                var document = EmbeddedResources.GetXmlElement(RESOURCE_NAME);
                List<System.Xml.Linq.XElement> elements = document.Elements(ITEM).ToList();

                var fontList = new List<FontEntity>();
                foreach (System.Xml.Linq.XElement element in elements)
                {
                    var temp = new FontEntity();

                    System.Xml.Linq.XAttribute style = element.Attribute(STYLE);
                    if (style != null)
                    {
                        // Style is read as hex, e.g. "1A" gives 26.
                        temp.Style = Convert.ToByte(style.Value, 16);
                    }
                    System.Xml.Linq.XAttribute font = element.Attribute(FONT_SIZE);
                    if (font != null)
                    {
                        temp.Font = Enum.Font.GetType(font.Value);
                    }
                    System.Xml.Linq.XAttribute feild = element.Attribute(FEILD);
                    if (feild != null)
                    {
                        temp.Feild = Enum.Feild.GetType(feild.Value);
                    }
                    System.Xml.Linq.XAttribute description = element.Attribute(DESCRIPTION);
                    if (description != null)
                    {
                        temp.Description = description.Value;
                    }
                    fontList.Add(temp);
                }
                return fontList;
            }
            catch (Exception e)
            {
                throw new SdkException("Font.Xml资源配置不正确", e);
            }
        }
    }
}
