/*
 * Model 1 lays out Data0 in four cells followed by one blank cell. Sign 5 is shown when the
 * caller's Data0 contains a dot.
 */
using System;
using Rendalor.SDK.Common.Utilities;
using Rendalor.SDK.Enum;
using Rendalor.SDK.Exceptions;
using Result = Rendalor.SDK.Result;

namespace Rendalor.SDK.Data.Segment.Epop.Impl
{
    internal class SegmentEpop100Model1Repository : BaseSegmentEpop100Repository
    {
        #region Public Methods

        public override string GetData0(Epop100Entity segment)
        {
            string result = segment.Data0;
            if (string.IsNullOrEmpty(result))
            {
                return "XXXXX";
            }
            if (!Utils.IsHexString(result))
            {
                throw new SdkException(Result.InvalidData, "Invalid data {0}:", segment.Data0);
            }
            if (result.IndexOf('.') == -1)
            {
                result += ".00";
            }
            // With the dot counted, at most four digits remain. "12.34" gives "1234X", and "5"
            // becomes "5.00" and gives "X500X".
            if (result.Length > 5)
            {
                throw new SdkException(Result.InvalidData, "ArgumentOutOfRangeException:{0}", segment.Data0);
            }
            result = result.Replace(".", string.Empty);
            result = result.PadLeft(4, 'X') + "X";
            return result;
        }

        public override SignStatus GetSign5(Epop100Entity segment)
        {
            // Checks the caller's Data0, not the padded value, so "5" hides the sign and "1.5"
            // shows it.
            SignStatus result = Utils.HasDotString(segment.Data0) ? SignStatus.Show : SignStatus.Hide;
            return result;
        }
        #endregion
    }
}
