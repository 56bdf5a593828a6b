/*
 * A serializable data holder pairing a Feild and a Font with a style byte and a description; it
 * has no behaviour.
 */
namespace Rendalor.SDK.Data.Digit
{
    using System;

    using Rendalor.SDK.Enum;

    [Serializable]
    internal class FontEntity
    {
        #region Public Properties

        public string Description { get; set; }

        public Feild Feild { get; set; }
        public Font Font { get; set; }

        public byte Style { get; set; }

        #endregion
    }
}
