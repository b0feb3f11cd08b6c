using System;
using System.Linq;
using System.Runtime.Caching;

namespace GARVIVEX.Base
{
    /// <summary>
    /// 一个缓存区
    /// </summary>
    public class CacheStore
    {
        private readonly MemoryCache cache;

        public CacheStore(string name)
        {
            cache = new MemoryCache(name);
        }

        internal MemoryCache Cache { get { return cache; } }

        /// <summary>
        /// 清空缓存区
        /// </summary>
        public void FlushAll()
        {
            foreach (var key in cache.Select(s => s.Key).ToList())
                cache.Remove(key);
        }
    }

    /// <summary>
    /// 进程内缓存：系统（登录用户、验证码）、农机、业务
    /// </summary>
    public static class CacheHelper
    {
        public static readonly CacheStore SysCache = new CacheStore("SysCache");
        public static readonly CacheStore MachineCache = new CacheStore("MachineCache");
        public static readonly CacheStore BusiCache = new CacheStore("BusiCache");

        /// <summary>
        /// 取缓存，不存在返回 null
        /// </summary>
        public static object GetObject(CacheStore store, string key)
        {
            return store.Cache.Get(key);
        }

        /// <summary>
        /// 放入缓存，不过期
        /// </summary>
        public static void PushObject(CacheStore store, string key, object value)
        {
            store.Cache.Set(key, value, ObjectCache.InfiniteAbsoluteExpiration);
        }

        /// <summary>
        /// 放入缓存，expire 后过期
        /// </summary>
        public static void PushObject(CacheStore store, string key, object value, TimeSpan expire)
        {
            store.Cache.Set(key, value, DateTimeOffset.Now.Add(expire));
        }

        public static void Remove(CacheStore store, string key)
        {
            store.Cache.Remove(key);
        }
    }
}
