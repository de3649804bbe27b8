using System.Configuration;

namespace SELVOLIN.MSS.Common
{
    /// <summary>
    /// 读取 appSettings
    /// </summary>
    public static class ConfigurationHelper
    {
        /// <summary>
        /// 按键名读取 appSettings 的值，没有该键时为 null
        /// </summary>
        public static string GetConfigurationValue(string key)
        {
            return ConfigurationManager.AppSettings[key];
        }
    }
}
