/*
 * Holds a station identifier, a label identifier and a bitmap as three separate read/write
 * properties with no checks, so each stays null until a caller sets it.
 */
using System;
using System.Drawing;

namespace ESL_Com
{
    [System.Runtime.InteropServices.Guid("B6F22D03-D8E6-42CF-A366-369C3D5CB6E6")]
    public class jsonData
    {
        private string station;
        private string tagid;
        /// <summary>
        /// The setter stores the caller's Bitmap reference, so both share one image object and its
        /// disposal.
        /// </summary>
        private Bitmap bmp;

        public string Station
        {
            get { return station; }
            set { station = value; }
        }

        public string TagId
        {
            get { return tagid; }
            set { tagid = value; }
        }

        public Bitmap Bmp
        {
            get { return bmp; }
            set { bmp = value; }
        }
    }
}
