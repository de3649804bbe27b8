using StackExchange.Redis;

namespace SELVOLIN.MSS.Common
{
    /// <summary>
    /// Redis 帮助类，按数据库编号
    /// </summary>
    public class RedisHelper
    {
        private readonly IDatabase database;

        /// <summary>
        /// 使用编号为 db 的数据库
        /// </summary>
        public RedisHelper(int db)
        {
            database = NHRedisCache.Connection.GetDatabase(db);
        }

        /// <summary>
        /// 键是否存在
        /// </summary>
        public bool KeyExists(string key)
        {
            return database.KeyExists(key);
        }

        /// <summary>
        /// 写入字符串值
        /// </summary>
        public bool StringSet(string key, string value)
        {
            return database.StringSet(key, value);
        }
    }
}
