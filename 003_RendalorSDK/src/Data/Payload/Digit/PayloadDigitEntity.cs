/*
 * Extends PayloadEntity with the list of DigitEntity items it carries; the list is null until
 * assigned.
 */
#region

using System;
using System.Collections.Generic;
using Rendalor.SDK.Data.Digit;

#endregion

namespace Rendalor.SDK.Data.Payload.Digit
{
    [Serializable]
    internal class PayloadDigitEntity : PayloadEntity
    {
        #region  Fields

        internal IList<DigitEntity> Content { get; set; }

        #endregion
    }
}
