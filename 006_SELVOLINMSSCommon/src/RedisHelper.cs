using StackExchange.Redis;

namespace SELVOLIN.MSS.Common
{
    /// <summary>
    /// Redis 帮助类，按数据库编号
    /// </summary>
    public class RedisHelper
    {
        private readonly IDatabase database;

        public RedisHelper(int db)
        {
            database = NHRedisCache.Connection.GetDatabase(db);
        }

        public bool KeyExists(string key)
        {
            return database.KeyExists(key);
        }

        public bool StringSet(string key, string value)
        {
            return database.StringSet(key, value);
        }
    }
}
