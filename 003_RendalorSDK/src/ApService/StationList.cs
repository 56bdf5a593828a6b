/*
 * Process-wide lists shared by every StationClient. TransStatus adds station ids to and removes
 * them from the online and working lists on each state change, and the static constructor creates
 * all three empty.
 */
using System.Collections.Generic;
using Rendalor.SDK.Entity;

namespace Rendalor.SDK.ApService
{
    public static class StationList
    {
        static StationList()
        {
            OnlineStationList = new List<string>();
            WorkingStationList = new List<string>();
            OfflineStationList = new List<StationStatus>();
        }
        public static IList<string> OnlineStationList { get; set; }

        public static IList<string> WorkingStationList { get; set; }

        public static IList<StationStatus> OfflineStationList { get; set; }
    }
}
