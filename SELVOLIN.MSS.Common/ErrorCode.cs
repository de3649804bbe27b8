namespace SELVOLIN.MSS.Common
{
    /// <summary>
    /// 错误代码：值为代码的数字部分
    /// </summary>
    public static class ErrorCode
    {
        /// <summary>
        /// 操作成功
        /// </summary>
        public const string ERR00000003 = "00000003";
        /// <summary>
        /// 导出字段或字段名称为空
        /// </summary>
        public const string ERR00000004 = "00000004";
        /// <summary>
        /// 导出字段与字段名称个数不一致
        /// </summary>
        public const string ERR00000005 = "00000005";
        /// <summary>
        /// 没有数据
        /// </summary>
        public const string ERR00000006 = "00000006";
        /// <summary>
        /// ID 为空或不是数字
        /// </summary>
        public const string ERR00000007 = "00000007";
        /// <summary>
        /// 添加失败
        /// </summary>
        public const string ERR00000009 = "00000009";
        /// <summary>
        /// 修改失败
        /// </summary>
        public const string ERR00000010 = "00000010";
        /// <summary>
        /// 删除失败
        /// </summary>
        public const string ERR00000013 = "00000013";
        /// <summary>
        /// 操作员账号已存在
        /// </summary>
        public const string ERR01040002 = "01040002";
        /// <summary>
        /// 操作员不存在
        /// </summary>
        public const string ERR01040003 = "01040003";
        /// <summary>
        /// 操作员账号不能修改
        /// </summary>
        public const string ERR01040004 = "01040004";
        /// <summary>
        /// 不能删除 NHSYS 和 admin
        /// </summary>
        public const string ERR01040005 = "01040005";
        /// <summary>
        /// 未选择要设置密码的操作员
        /// </summary>
        public const string ERR01040006 = "01040006";
        /// <summary>
        /// 不能设置 NHSYS 的密码
        /// </summary>
        public const string ERR01040007 = "01040007";
        /// <summary>
        /// 当前登录的操作员不存在
        /// </summary>
        public const string ERR01040008 = "01040008";
        /// <summary>
        /// 所选操作员不存在
        /// </summary>
        public const string ERR01040009 = "01040009";
        /// <summary>
        /// 所选操作员不是管理员
        /// </summary>
        public const string ERR01040010 = "01040010";
        /// <summary>
        /// 当前操作员无权查看菜单功能权限
        /// </summary>
        public const string ERR01040011 = "01040011";
        /// <summary>
        /// 未选择操作员
        /// </summary>
        public const string ERR01040012 = "01040012";
        /// <summary>
        /// 保存菜单功能权限失败
        /// </summary>
        public const string ERR01040013 = "01040013";
        /// <summary>
        /// 保存审核部门失败
        /// </summary>
        public const string ERR01040014 = "01040014";
        /// <summary>
        /// 只有 NHSYS 和 admin 能分配菜单权限
        /// </summary>
        public const string ERR01040015 = "01040015";
        /// <summary>
        /// 保存分配的菜单功能权限失败
        /// </summary>
        public const string ERR01040016 = "01040016";
    }
}
