/*
 * Resolves a FontEntity in three ways: from a style byte, from a Font, or from a Feild and Font
 * pair.
 */
#region

using Rendalor.SDK.Enum;

#endregion

namespace Rendalor.SDK.Data.Digit
{
    internal interface IFontRepository
    {
        #region Methods

        FontEntity GetFontEntity(byte style);

        FontEntity GetFontEntity(Font font);

        FontEntity GetFontEntity(Feild feild, Font font);

        #endregion
    }
}
