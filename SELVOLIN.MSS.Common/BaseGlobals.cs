namespace SELVOLIN.MSS.Common
{
    /// <summary>
    /// 全局设置，取自 appSettings
    /// </summary>
    public static class BaseGlobals
    {
        /// <summary>
        /// 数据库对象前缀，本地库为 "dbo."
        /// </summary>
        public static string UnionNameDB = ConfigurationHelper.GetConfigurationValue("UnionNameDB");

        /// <summary>
        /// 联合模式标志，"0" 为本地库
        /// </summary>
        public static string NHN8_Union = ConfigurationHelper.GetConfigurationValue("NHN8_Union");
    }
}
