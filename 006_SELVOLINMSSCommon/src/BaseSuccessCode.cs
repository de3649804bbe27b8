namespace SELVOLIN.MSS.Common
{
    /// <summary>
    /// 成功代码：值为代码的数字部分
    /// </summary>
    public static class BaseSuccessCode
    {
        public const string S00000003 = "00000003";
    }
}
