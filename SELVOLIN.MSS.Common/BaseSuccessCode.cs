namespace SELVOLIN.MSS.Common
{
    /// <summary>
    /// 成功代码：值为代码的数字部分
    /// </summary>
    public static class BaseSuccessCode
    {
        /// <summary>
        /// 操作成功
        /// </summary>
        public const string S00000003 = "00000003";
    }
}
