using Rendalor.SDK.Enum;

namespace Rendalor.SDK.Entity
{
    /// <summary>
    /// What a station reported for one tag.
    /// </summary>
    public sealed class ResultEntity
    {
        public string StationId { get; set; }
        public string TagId { get; set; }
        public TagStatus TagStatus { get; set; }
        public Power Power { get; set; }
        public int Signal { get; set; }
    }
}
