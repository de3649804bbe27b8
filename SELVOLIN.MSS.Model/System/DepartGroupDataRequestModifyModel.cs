using System.ComponentModel.DataAnnotations;
using SELVOLIN.MSS.Common;

namespace SELVOLIN.MSS.Model.System
{
    /// <summary>
    /// 部门组表 列表数据表格形式 请求参数
    /// </summary>
    public class DepartGroupDataRequestModifyModel : BaseRequestModel
    {
        /// <summary>
        /// The group key comes from BaseRequestDataById, and the name stays required when editing.
        /// </summary>
        public DepartGroupDataRequestModifyData data { get; set; }
    }

    /// <summary>
    /// 部门组表 列表数据表格形式 请求参数
    /// </summary>
    public class DepartGroupDataRequestModifyData : BaseRequestDataById
    {
        /// <summary>
        /// 部门组名称
        /// 
        /// </summary>
        [Display(Name = "部门组名称")]
        [IsRequired]
        public string A002001 { get; set; }

        /// <summary>
        /// 部门组说明
        /// 
        /// </summary>
        [Display(Name = "部门组说明")]
        public string A002002 { get; set; }
    }
}
