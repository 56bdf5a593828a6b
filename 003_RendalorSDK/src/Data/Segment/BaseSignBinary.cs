/*
 * One sign state, hidden by default. ToString reads the enum's text as a base-2 number and writes
 * it as two upper-case hex digits, so that text must consist of 0 and 1 digits; "11", for example,
 * gives "03".
 */
using System;
using Rendalor.SDK.Common.Utilities;
using Rendalor.SDK.Enum;

namespace Rendalor.SDK.Data.Segment
{
    internal class BaseSignBinary
    {
        #region Private Fields

        private SignStatus _signStatus = SignStatus.Hide;

        #endregion

        #region Public Properties

        public SignStatus SignStatus
        {
            get { return _signStatus; }
            set { _signStatus = value; }
        }

        #endregion

        #region Public Methods

        public override string ToString()
        {
            return Convert.ToInt32(SignStatus.ToString(), 2).ToString("X2");
        }

        #endregion
    }
}
