using Newtonsoft.Json;

namespace SELVOLIN.MSS.Common
{
    /// <summary>
    /// JSON 序列化帮助类
    /// </summary>
    public static class JsonHelper
    {
        /// <summary>
        /// 对象转 JSON 字符串
        /// </summary>
        public static string JsonConvertString<T>(this T obj)
        {
            return JsonConvert.SerializeObject(obj);
        }

        /// <summary>
        /// 对象转 JSON 字符串
        /// </summary>
        public static string ToJson(object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }
    }
}
