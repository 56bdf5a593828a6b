using System.Collections.Generic;
using Rendalor.SDK.Data.Segment;

namespace Rendalor.SDK.Data.Payload.Segment
{
    /// <summary>
    /// PayloadSegmentEntity
    /// </summary>
    internal class PayloadSegmentEntity : PayloadEntity
    {
        /// <summary>
        /// Content
        /// </summary>
        internal IList<SegmentEntity> Content { get; set; }
    } 
}
