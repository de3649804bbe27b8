using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model.System
{
    /// <summary>
    /// 部门组表 列表数据表格形式 请求参数
    /// </summary>
    public class DepartGroupRequestTableModel : BaseRequestModel
    {
        /// <summary>
        /// The name and description filters sit beside the paging fields inherited from
        /// BaseTableRequestModel.
        /// </summary>
        public DepartGroupRequestTableData data { get; set; }
    }

    /// <summary>
    /// 部门组表 列表数据表格形式 请求参数
    /// </summary>
    public class DepartGroupRequestTableData: BaseTableRequestModel
    {
        /// <summary>
        /// 部门组名称
        /// 
        /// </summary>
        [Display(Name = "部门组名称")]
        public string A002001 { get; set; }

        /// <summary>
        /// 部门组说明
        /// 
        /// </summary>
        [Display(Name = "部门组说明")]
        public string A002002 { get; set; }
    }
}
