using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model.System
{
    /// <summary>
    /// 部门组表 列表数据表格形式 请求参数
    /// </summary>
    public class DepartGroupDataRequestRelatedModel : BaseRequestModel
    {
        /// <summary>
        /// A002ID names the group, and the key list inherited from BaseRequestDataDeleteByIds says
        /// which departments to relate to it.
        /// </summary>
        public DepartGroupDataRequestRelatedData data { get; set; }
    }

    /// <summary>
    /// 部门组表 列表数据表格形式 请求参数
    /// </summary>
    public class DepartGroupDataRequestRelatedData : BaseRequestDataDeleteByIds
    {
        /// <summary>
        /// 部门组ID
        /// 
        /// </summary>
        [Display(Name = "部门组ID")]
        public int A002ID { get; set; }
    }


}
