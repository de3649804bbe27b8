namespace SELVOLIN.MSS.Common
{
    /// <summary>
    /// 错误代码：值为代码的数字部分
    /// </summary>
    public static class BaseErrorCode
    {
        /// <summary>
        /// 导出字段或字段名称为空
        /// </summary>
        public const string E00000004 = "00000004";
        /// <summary>
        /// 导出字段与字段名称个数不一致
        /// </summary>
        public const string E00000005 = "00000005";
        /// <summary>
        /// 没有数据
        /// </summary>
        public const string E00000006 = "00000006";
        /// <summary>
        /// ID 为空或不是数字
        /// </summary>
        public const string E00000007 = "00000007";
        /// <summary>
        /// 添加失败
        /// </summary>
        public const string E00000009 = "00000009";
        /// <summary>
        /// 修改失败
        /// </summary>
        public const string E00000010 = "00000010";
        /// <summary>
        /// 删除失败
        /// </summary>
        public const string E00000013 = "00000013";
        /// <summary>
        /// 系统参数不存在
        /// </summary>
        public const string E01030001 = "01030001";
        /// <summary>
        /// 保存系统参数失败
        /// </summary>
        public const string E01030002 = "01030002";
        /// <summary>
        /// 任务编号已存在
        /// </summary>
        public const string E01070002 = "01070002";
    }
}
