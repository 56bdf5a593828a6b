/*
 * Narrower service face of packing. It offers only full pack data and the wake-up and sleep
 * commands, with the same parameters as the repository, and leaves the individual field getters
 * out of reach.
 */
#region

using Rendalor.SDK.Enum;

#endregion

namespace Rendalor.SDK.Data.Pack
{
    internal interface IPackService
    {
        string GetPackData(PackEntity packEntity, bool includeStation, bool isLower, ProtocolType protocolType,TimerMode tm);


        /// <summary>
        /// 立即显示唤醒ID
        /// </summary>
        /// <param name="tagIDList"></param>
        /// <param name="stationId"></param>
        /// <param name="timer"></param>
        /// <returns></returns>
        string GetWakeupData(System.Collections.Generic.List<string> tagIDList, string stationId, int timer);

        /// <summary>
        /// 立即维持休眠ID
        /// </summary>
        /// <param name="tagIDList"></param>
        /// <param name="stationId"></param>
        /// <returns></returns>
        string GetSleepData(System.Collections.Generic.List<string> tagIDList, string stationId);
    }
}
