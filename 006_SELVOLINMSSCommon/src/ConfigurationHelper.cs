using System.Configuration;

namespace SELVOLIN.MSS.Common
{
    /// <summary>
    /// 读取 appSettings
    /// </summary>
    public static class ConfigurationHelper
    {
        public static string GetConfigurationValue(string key)
        {
            return ConfigurationManager.AppSettings[key];
        }
    }
}
