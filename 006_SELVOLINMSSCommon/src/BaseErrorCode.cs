namespace SELVOLIN.MSS.Common
{
    /// <summary>
    /// 错误代码：值为代码的数字部分
    /// </summary>
    public static class BaseErrorCode
    {
        public const string E00000004 = "00000004";
        public const string E00000005 = "00000005";
        public const string E00000006 = "00000006";
        public const string E00000007 = "00000007";
        public const string E00000009 = "00000009";
        public const string E00000010 = "00000010";
        public const string E00000013 = "00000013";
        public const string E01030001 = "01030001";
        public const string E01030002 = "01030002";
        public const string E01070002 = "01070002";
    }
}
