/*
 * Implements ICacheManager over the process-wide MemoryCache.Default, so every instance, and any
 * other code using the default cache, sees the same entries. Set stores an item with an absolute
 * expiry given in seconds. RemoveByPattern and Clear go through Remove key by key.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Caching;
using System.Text.RegularExpressions;

namespace Rendalor.SDK.Common.Cache
{
    internal class MemoryCacheManager : ICacheManager
    {
        protected ObjectCache Cache
        {
            get { return MemoryCache.Default; }
        }

        public virtual void Clear()
        {
            foreach (var item in Cache)
                Remove(item.Key);
        }

        public virtual T Get<T>(string key)
        {
            // A missing or expired key yields null. Casting that null to a value type throws, and
            // a stored object of another type throws InvalidCastException.
            return (T)Cache[key];
        }

        public virtual bool IsSet(string key)
        {
            return (Cache.Contains(key));
        }

        public virtual void Remove(string key)
        {
            Cache.Remove(key);
        }

        public virtual void RemoveByPattern(string pattern)
        {
            var regex = new Regex(pattern, RegexOptions.Singleline | RegexOptions.Compiled | RegexOptions.IgnoreCase);

            // Matching keys are gathered first and removed afterwards, so the cache is not changed
            // while it is being enumerated.
            var keysToRemove = new List<String>();
            foreach (var item in Cache)
                if (regex.IsMatch(item.Key))
                    keysToRemove.Add(item.Key);

            foreach (string key in keysToRemove)
                Remove(key);
        }

        public virtual void Set(string key, object data, int cacheTime)
        {
            // Null data is ignored without notice, so IsSet stays false for that key.
            if (data == null) return;
            var policy = new CacheItemPolicy();
            // For example, a cacheTime of 60 expires the item 60 seconds after this call, however
            // often it is read.
            policy.AbsoluteExpiration = DateTime.Now + TimeSpan.FromSeconds(cacheTime);
            // Add keeps an existing entry and its expiry when the key is already present; the new
            // data is not stored.
            Cache.Add(new CacheItem(key, data), policy);
        }
    }
}
