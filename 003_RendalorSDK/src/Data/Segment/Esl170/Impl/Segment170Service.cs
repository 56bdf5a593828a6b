/*
 * Hands an Esl170Entity to the injected ISegment170Repository and returns its data-plus-sign hex
 * string.
 */
using System;

namespace Rendalor.SDK.Data.Segment.Esl170.Impl
{
    internal class Segment170Service : ISegment170Service
    {
        private readonly ISegment170Repository segment170Repository;

        public Segment170Service(ISegment170Repository segment170Repository)
        {
            this.segment170Repository = segment170Repository;
        }

        public string GetHexData(Esl170Entity segment)
        {
            try
            {
                return segment170Repository.GetHexData(segment);
            }
            catch (Exception exception)
            {
                // Any failure, SdkException included, is rewrapped with the original's full text
                // as its message.
                throw new Exceptions.SdkException(exception.ToString());
            }
        }
    }
}
