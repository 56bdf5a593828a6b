using Rendalor.SDK.Common.Cache;

namespace Rendalor.SDK.Core
{
    /// <summary>
    /// Keeps one Data per prefix and station; a new one replaces the one already there.
    /// </summary>
    internal class ServerCached
    {
        private readonly ICacheManager _cacheManager;

        public ServerCached(ICacheManager cacheManager)
        {
            _cacheManager = cacheManager;
        }

        public void SetCache(string prefix, Data data)
        {
            RemoveCache(prefix, data.StationId);
            _cacheManager.Set(prefix + data.StationId, data, int.MaxValue);
        }

        public Data GetCache(string prefix, string stationId)
        {
            return _cacheManager.Get<Data>(prefix + stationId);
        }

        public void RemoveCache(string prefix, string stationId)
        {
            _cacheManager.Remove(prefix + stationId);
        }
    }
}
