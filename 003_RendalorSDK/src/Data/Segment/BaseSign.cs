/*
 * Ordered list of sign states; the capacity of four is only an initial size, and the Epop
 * repositories add twelve entries.
 */
using System.Collections.Generic;

namespace Rendalor.SDK.Data.Segment
{
    internal class BaseSign
    {
        #region Public Constructors

        public BaseSign()
        {
            BaseBinaries = new List<BaseSignBinary>(4);
        }

        #endregion

        #region Public Properties

        public IList<BaseSignBinary> BaseBinaries { get; set; }

        #endregion
    }
}
