using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model.System
{
    /// <summary>
    /// 权限功能菜单表 列表数据表格形式 请求参数
    /// </summary>
    public class MenuFunctionRequestTableModel : BaseRequestModel
    {
        /// <summary>
        /// One name filter sits beside the paging fields inherited from BaseTableRequestModel.
        /// </summary>
        public MenuFunctionRequestTableData data { get; set; }
    }

    /// <summary>
    /// 权限功能菜单表 列表数据表格形式 请求参数
    /// </summary>
    public class MenuFunctionRequestTableData: BaseTableRequestModel
    {
        /// <summary>
        /// 功能菜单名称
        /// 
        /// </summary>
        [Display(Name = "功能菜单名称")]
        public string A001001 { get; set; }
    }
}
