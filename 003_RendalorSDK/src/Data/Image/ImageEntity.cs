/*
 * Holds an image element's data string and its X and Y position. Flag cannot be set and always
 * returns 0xFE.
 */
#region

using System.Drawing;

#endregion

namespace Rendalor.SDK.Data.Image
{
    internal class ImageEntity
    {
        #region Properties

        public string Data { get; set; }

        public byte Flag
        {
            get
            {
                return 0xFE;
            }
        }

        public uint X { get; set; }

        public uint Y { get; set; }

        #endregion
    }
}
