namespace Rendalor.SDK.Data.Wakeup
{
    /// <summary>
    /// The three time bytes of a wake-up setting.
    /// </summary>
    internal class WakeEntity
    {
        public byte CurrentTime { get; set; }
        public byte RestoreTime { get; set; }
        public byte SetTime { get; set; }
    }
}
