using Rendalor.SDK.Enum;

namespace Rendalor.SDK.Data.TagResult
{
    /// <summary>
    /// A status byte of a result record and what it means.
    /// </summary>
    internal class StatusEntity
    {
        public byte Value { get; set; }
        public TagStatus TagStatus { get; set; }
    }
}
