using Rendalor.SDK.Enum;

namespace Rendalor.SDK.Data.TagResult
{
    /// <summary>
    /// A power byte of a result record and what it means.
    /// </summary>
    internal class PowerEntity
    {
        public byte Value { get; set; }
        public Power Power { get; set; }
    }
}
