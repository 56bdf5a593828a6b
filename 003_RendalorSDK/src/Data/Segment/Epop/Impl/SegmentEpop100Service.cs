/*
 * Turns an Epop100 segment into hex data by calling the repository given at construction, and
 * rewraps any failure as an SdkException.
 */
using System;
using Rendalor.SDK.Exceptions;

namespace Rendalor.SDK.Data.Segment.Epop.Impl
{
    internal class SegmentEpop100Service : ISegmentEpop100Service
    {
        private readonly ISegmentEpop100Repository segmentEpop100Repository;

        public SegmentEpop100Service(ISegmentEpop100Repository segmentEpop100Repository)
        {
            this.segmentEpop100Repository = segmentEpop100Repository;
        }

        #region Public Methods

        public string GetHexData(Epop100Entity segment)
        {
            try
            {
                return segmentEpop100Repository.GetHexData(segment);
            }
            catch (Exception e)
            {
                // Any exception type becomes SdkException with e.ToString() as its message, so
                // callers catch one type and still see the original type and stack trace as text.
                throw new SdkException(e.ToString());
            }
        }
        #endregion
    }
}
