using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model.System
{
    /// <summary>
    /// 权限功能菜单表 列表数据导出 请求参数
    /// </summary>
    public class MenuFunctionDataRequestExportModel : BaseRequestModel
    {
        /// <summary>
        /// One name filter sits beside the export fields inherited from
        /// BaseRequestDataExportFields.
        /// </summary>
        public MenuFunctionDataRequestExportData data { get; set; }
    }

    /// <summary>
    /// 权限功能菜单表 列表数据导出 请求参数
    /// </summary>
    public class MenuFunctionDataRequestExportData : BaseRequestDataExportFields
    {
        /// <summary>
        /// 功能菜单名称
        /// 
        /// </summary>
        [Display(Name = "功能菜单名称")]
        public string A001001 { get; set; }
    }

}
