/*
 * Payload entry carrying the wake settings that the wakeup payload repository turns into hex.
 */
using Rendalor.SDK.Data.Wakeup;

namespace Rendalor.SDK.Data.Payload.Wakeup
{
    internal class PayloadWakeupEntity : PayloadEntity
    {
        internal WakeEntity WakeEntity { get; set; }
    }
}
