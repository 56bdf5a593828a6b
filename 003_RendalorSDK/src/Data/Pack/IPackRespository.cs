/*
 * Builds the strings that make up a pack for a base station: channel, extended channel, offset and
 * start id fields, and the full pack data. It also builds separate wake-up and sleep commands for
 * a list of tag ids at a given station.
 */
using Rendalor.SDK.Enum;

namespace Rendalor.SDK.Data.Pack
{
    internal interface IPackRespository
    {
        string GetChannel(PackEntity packEntity);
        /// <summary>
        /// Unlike the other field getters it takes no PackEntity, so its result cannot vary from
        /// pack to pack.
        /// </summary>
        string GetExtendChannel();
        string GetOffset(PackEntity packEntity);

        /// <summary>
        /// 唤醒标签和休眠
        /// </summary>
        /// <param name="packEntity"></param>
        /// <param name="includeStation"></param>
        /// <returns></returns>
        string GetPackData(PackEntity packEntity,bool includeStation, bool isLower,ProtocolType protocolType,TimerMode timerMode);
        string GetStartId(PackEntity packEntity);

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
