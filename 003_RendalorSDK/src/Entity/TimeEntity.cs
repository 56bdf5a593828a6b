namespace Rendalor.SDK.Entity
{
    /// <summary>
    /// A tag's wake-up time setting.
    /// </summary>
    public sealed class TimeEntity
    {
        public string TagId { get; set; }
        public byte SetTime { get; set; }
        public bool UpdateStationId { get; set; }
    }
}
