namespace SELVOLIN.MSS.Common
{
    /// <summary>
    /// 错误代码：值为代码的数字部分
    /// </summary>
    public static class ErrorCode
    {
        public const string ERR00000003 = "00000003";
        public const string ERR00000004 = "00000004";
        public const string ERR00000005 = "00000005";
        public const string ERR00000006 = "00000006";
        public const string ERR00000007 = "00000007";
        public const string ERR00000009 = "00000009";
        public const string ERR00000010 = "00000010";
        public const string ERR00000013 = "00000013";
        public const string ERR01040002 = "01040002";
        public const string ERR01040003 = "01040003";
        public const string ERR01040004 = "01040004";
        public const string ERR01040005 = "01040005";
        public const string ERR01040006 = "01040006";
        public const string ERR01040007 = "01040007";
        public const string ERR01040008 = "01040008";
        public const string ERR01040009 = "01040009";
        public const string ERR01040010 = "01040010";
        public const string ERR01040011 = "01040011";
        public const string ERR01040012 = "01040012";
        public const string ERR01040013 = "01040013";
        public const string ERR01040014 = "01040014";
        public const string ERR01040015 = "01040015";
        public const string ERR01040016 = "01040016";
    }
}
