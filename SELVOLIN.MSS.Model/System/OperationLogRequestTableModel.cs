using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model.System
{
    /// <summary>
    /// 操作日志表 列表数据表格形式 请求参数
    /// </summary>
    public class OperationLogRequestTableModel : BaseRequestModel
    {
        /// <summary>
        /// The module and route filters sit beside the paging fields inherited from
        /// BaseTableRequestModel.
        /// </summary>
        public OperationLogRequestTableData data { get; set; }
    }

    /// <summary>
    /// 操作日志表 列表数据表格形式 请求参数
    /// </summary>
    public class OperationLogRequestTableData : BaseTableRequestModel
    {
        /// <summary>
        /// 功能模块
        /// 
        /// </summary>
        [Display(Name = "功能模块")]
        public string A006001 { get; set; }

        /// <summary>
        /// 路由数据
        /// 
        /// </summary>
        [Display(Name = "路由数据")]
        public string A006007 { get; set; }
    }

    /// <summary>
    /// 操作日志表 列表数据导出 请求参数
    /// </summary>
    public class OperationLogRequestExportModel : BaseRequestModel
    {
        /// <summary>
        /// This type declares no filters of its own, so an export request carries only the
        /// inherited export fields.
        /// </summary>
        public OperationLogRequestExportData data { get; set; }
    }

    /// <summary>
    /// 操作日志表 列表数据导出 请求参数
    /// </summary>
    public class OperationLogRequestExportData : BaseRequestDataExportFields
    {
    }

    /// <summary>
    /// 操作日志表 列表数据表格形式 请求参数
    /// </summary>
    public class OperationLogRequestAddModel : BaseRequestModel
    {
        /// <summary>
        /// The data type declares no fields, so the payload holds nothing beyond an empty object.
        /// </summary>
        public OperationLogRequestAddData data { get; set; }
    }

    /// <summary>
    /// 操作日志表 列表数据表格形式 请求参数
    /// </summary>
    public class OperationLogRequestAddData
    {
    }
}
