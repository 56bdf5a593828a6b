/*
 * Implements a string-backed set of element kinds that acts like an enum. Each static instance
 * wraps one name, and Equals and GetHashCode compare only that name. So Feild.GetType("Price")
 * builds a new object equal to Feild.Price. The == operator is not overloaded, so it still
 * compares references, and that comparison is false.
 */
#region

using System;

#endregion

namespace Rendalor.SDK.Enum
{

    [Serializable]
    public class Feild
    {
        #region  Fields

        public static readonly Feild Barcode = new Feild("Barcode");
        public static readonly Feild Battery = new Feild("Battery");
        public static readonly Feild Flash = new Feild("Flash");
        public static readonly Feild Image = new Feild("Image");
        public static readonly Feild Line = new Feild("Line");
        public static readonly Feild Logo = new Feild("Logo");
        public static readonly Feild Price = new Feild("Price");
        public static readonly Feild QRCode = new Feild("QRCode");
        public static readonly Feild Text = new Feild("Text");


        /// <summary>
        /// Internal, so SDK users cannot name it directly, though GetType("None") builds an equal
        /// value.
        /// </summary>
        internal static readonly Feild None = new Feild("None");
        /// <summary>
        ///     从字符串转一个字段对象
        /// </summary>
        /// <param name="feildtype"> </param>
        /// <returns> </returns>
        public static Feild GetType(string feildtype)
        {
            // No check is made: unknown text, or null, gives a Feild that equals none of the
            // predefined ones.
            return new Feild(feildtype);
        }

        private readonly string _feild;

        #endregion

        #region Constructors

        private Feild(string feild)
        {
            _feild = feild;
        }

        #endregion

        #region Methods

        public override bool Equals(Object obj)
        {
            if (obj == null) return false;
            var other = obj as Feild;
            // String == is ordinal and case-sensitive, so a Feild named "price" is not equal to
            // Price. Two null-named values are equal.
            return other != null && _feild == other._feild;
        }

        public override int GetHashCode()
        {
            // A null name hashes to 0, which stays consistent with Equals treating two null names
            // as equal.
            return _feild == null ? 0 : _feild.GetHashCode();
        }

        public override string ToString()
        {
            return _feild;
        }

        #endregion

        /// <summary>
        /// Same ordinal comparison as Equals(object), but reachable only from Feild or a derived
        /// type.
        /// </summary>
        protected bool Equals(Feild other)
        {
            return string.Equals(_feild, other._feild);
        }
    }
}
