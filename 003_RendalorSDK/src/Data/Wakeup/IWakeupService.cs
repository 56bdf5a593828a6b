/*
 * Internal service contract with the same GetHexData signature as IWakeupRespository.
 */
namespace Rendalor.SDK.Data.Wakeup
{
    interface IWakeupService
    {
        string GetHexData(WakeEntity wakeEntity);
    }
}
