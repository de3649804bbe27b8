using Newtonsoft.Json;

namespace SELVOLIN.MSS.Common
{
    /// <summary>
    /// JSON 序列化帮助类
    /// </summary>
    public static class JsonHelper
    {
        public static string JsonConvertString<T>(this T obj)
        {
            return JsonConvert.SerializeObject(obj);
        }

        public static string ToJson(object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }
    }
}
