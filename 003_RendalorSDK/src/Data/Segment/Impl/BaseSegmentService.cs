/*
 * Guards the segment and sign encoders against a null argument and forwards each call to the
 * repository given to the constructor. An SdkException, whether from the null check or the
 * repository, is rethrown as a new SdkException carrying the old one's full text. Other exception
 * types pass through unwrapped. Because the class also implements IBaseSignRespository, an
 * instance can be used wherever a sign repository is expected.
 */
using System.Collections.Generic;
using Rendalor.SDK.Exceptions;

namespace Rendalor.SDK.Data.Segment.Impl
{
    internal class BaseSegmentService : IBaseSegmentService, IBaseSignRespository
    {
        private readonly IBaseSegmentRespository _segmentRepository;
        private readonly IBaseSignRespository _signRespository;

        public BaseSegmentService(IBaseSegmentRespository segmentRepository, IBaseSignRespository signRespository)
        {
            _segmentRepository = segmentRepository;
            _signRespository = signRespository;
        }
        public string GetHexSegment(IList<BaseSegment> baseSegments)
        {
            try
            {
                if (baseSegments == null)
                {
                    throw new SdkException(Result.Abord, "ArgumentNullException baseSegments");
                }
                return _segmentRepository.GetHexSegment(baseSegments);
            }
            catch (SdkException exception)
            {
                throw new SdkException(exception.ToString());
            }
        }

        public string GetHexSign(BaseSign BaseSigns)
        {
            try
            {
                if (BaseSigns == null)
                {
                    throw new SdkException(Result.Abord, "ArgumentNullException BaseSigns");
                }
                return _signRespository.GetHexSign(BaseSigns);
            }
            catch (SdkException exception)
            {
                throw new SdkException(exception.ToString());
            }
        }
    }
}
