using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model.System
{
    #region -- 列表数据表格形式 响应参数 --

    /// <summary>
    /// 部门组表 列表数据表格形式 响应参数
    /// </summary>
    public class DepartGroupDataResponseByIdModel : BaseResponseModel
    {
        public DepartGroupDataResponseByIdData data { get; set; }
    }

    /// <summary>
    /// 部门组表 列表数据表格形式 响应参数
    /// </summary>
    public class DepartGroupDataResponseByIdData: BaseResponseDataID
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

    #endregion
}
