/*
 * Contract for a string-keyed cache. Set stores data under a key with a cache time, Get<T> reads
 * it back typed, and IsSet tests whether a key is present. Entries are removed one key at a time,
 * by pattern, or all at once with Clear.
 */
namespace Rendalor.SDK.Common.Cache
{
    internal interface ICacheManager
    {
        #region Interface Methods

        /// <summary>
        /// Clear all items from cache
        /// </summary>
        void Clear();

        T Get<T>(string key);


        /// <summary>
        /// 根据键判断缓存集是否存在
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        bool IsSet(string key);

        /// <summary>
        /// 根据键移除缓存集
        /// </summary>
        /// <param name="key"></param>
        void Remove(string key);

        /// <summary>
        /// 根据模式移除缓存集
        /// </summary>
        /// <param name="pattern"></param>
        void RemoveByPattern(string pattern);


        /// <summary>
        /// 添加缓存集，没有则创建
        /// </summary>
        /// <param name="key"></param>
        /// <param name="data"></param>
        /// <param name="cacheTime"></param>
        void Set(string key, object data, int cacheTime);
        #endregion
    }
}
