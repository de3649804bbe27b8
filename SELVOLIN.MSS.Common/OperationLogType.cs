namespace SELVOLIN.MSS.Common
{
    /// <summary>
    /// 操作日志类型
    /// </summary>
    public static class OperationLogType
    {
        /// <summary>
        /// 添加
        /// </summary>
        public const int Add = 1;
        /// <summary>
        /// 修改
        /// </summary>
        public const int Edit = 2;
        /// <summary>
        /// 删除
        /// </summary>
        public const int Delete = 3;
        /// <summary>
        /// 导出
        /// </summary>
        public const int Export = 4;
    }
}
