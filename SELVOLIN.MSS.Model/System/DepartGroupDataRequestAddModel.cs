using System.ComponentModel.DataAnnotations;
using SELVOLIN.MSS.Common;

namespace SELVOLIN.MSS.Model.System
{
    /// <summary>
    /// 部门组表 列表数据表格形式 请求参数
    /// </summary>
    public class DepartGroupDataRequestAddModel : BaseRequestModel
    {
        /// <summary>
        /// A new group needs only a name, A002001, and the request carries no key. The description
        /// may be left out.
        /// </summary>
        public DepartGroupDataRequestAddData data { get; set; }
    }

    /// <summary>
    /// 部门组表 列表数据表格形式 请求参数
    /// </summary>
    public class DepartGroupDataRequestAddData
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
