/*
 * Internal contract mapping a WakeEntity to a string through GetHexData.
 */
namespace Rendalor.SDK.Data.Wakeup
{
    interface IWakeupRespository
    {
        string GetHexData(WakeEntity wakeEntity);
    }
}
