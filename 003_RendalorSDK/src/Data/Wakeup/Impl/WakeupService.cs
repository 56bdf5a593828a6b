namespace Rendalor.SDK.Data.Wakeup.Impl
{
    internal class WakeupService : IWakeupService
    {
        private readonly IWakeupRespository _wakeupRespository;

        public WakeupService(IWakeupRespository wakeupRespository)
        {
            _wakeupRespository = wakeupRespository;
        }

        public string GetHexData(WakeEntity wakeEntity)
        {
            return _wakeupRespository.GetHexData(wakeEntity);
        }
    }
}
