namespace SELVOLIN.MSS.Common
{
    /// <summary>
    /// 操作日志类型
    /// </summary>
    public static class OperationLogType
    {
        public const int Add = 1;
        public const int Edit = 2;
        public const int Delete = 3;
        public const int Export = 4;
    }
}
