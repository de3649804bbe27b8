using StackExchange.Redis;
using System;
using System.Threading;

namespace SELVOLIN.MSS.Common
{
    /// <summary>
    /// Redis 缓存（数据库 0），地址取自 appSettings 的 RedisServer
    /// </summary>
    public static class NHRedisCache
    {
        private static readonly Lazy<ConnectionMultiplexer> connection = new Lazy<ConnectionMultiplexer>(
            () => ConnectionMultiplexer.Connect(ConfigurationHelper.GetConfigurationValue("RedisServer")), LazyThreadSafetyMode.PublicationOnly);

        internal static ConnectionMultiplexer Connection
        {
            get { return connection.Value; }
        }

        /// <summary>
        /// 按键读取缓存，没有时为 null
        /// </summary>
        public static string Get(string key)
        {
            return Connection.GetDatabase().StringGet(key);
        }

        /// <summary>
        /// 写入缓存，seconds 秒后过期
        /// </summary>
        public static bool Insert(string key, string value, int seconds)
        {
            return Connection.GetDatabase().StringSet(key, value, TimeSpan.FromSeconds(seconds));
        }
    }
}
