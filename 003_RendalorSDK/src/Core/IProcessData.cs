/*
 * Public contract for sending work to a base station identified by its id. It covers tag content
 * through SetData, wake-up start and end times, a timed work call, and id-based commands that
 * display, find, freeze or restore tags. Most commands have a single-item and a list overload,
 * every call returns a Result, and Process comes in a plain and an extdata form.
 */
#region

using System.Collections.Generic;
using Rendalor.SDK.Entity;

#endregion

namespace Rendalor.SDK.Core
{
    public interface IProcessData
    {
        Result Process();
        Result Process(object extdata);

        Result SetData(string stationId, IList<TagEntity> tagEntityList);

        Result SetData(string stationId, TagEntity tagEntity);

        Result SetWakeUpTimeStart(string stationId, IList<TimeEntity> timeEntityList);
        Result SetWakeUpTimeStart(string stationId, TimeEntity timeEntity);

        Result SetWakeUpTimeEnd(string stationId, byte  SetTime);

        Result SetWrork(string stationId, IList<TagEntity> tagEntityList, int timer, bool includeStationID);
        Result SetDisplayId(string stationId, IList<string> tagIdList);
        Result SetDisplayId(string stationId, string tagId);
        Result SetFindTagId(string stationId, IList<string> tagIdList);
        Result SetFindTagId(string stationId, string tagId);
        Result SetFrostedId(string stationId, IList<string> tagIdList);
        Result SetFrostedId(string stationId, string tagId);
        Result SetRestoreId(string stationId, string tagId);
        Result SetRestoreId(string stationId, IList<string> tagIdList);
    }
}
