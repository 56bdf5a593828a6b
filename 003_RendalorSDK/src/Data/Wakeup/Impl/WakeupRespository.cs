namespace Rendalor.SDK.Data.Wakeup.Impl
{
    internal class WakeupRespository : IWakeupRespository
    {
        /// <summary>
        /// The current, restore and set time, each as two hex digits.
        /// </summary>
        public string GetHexData(WakeEntity wakeEntity)
        {
            return string.Format("{0:X2}{1:X2}{2:X2}", wakeEntity.CurrentTime, wakeEntity.RestoreTime, wakeEntity.SetTime);
        }
    }
}
