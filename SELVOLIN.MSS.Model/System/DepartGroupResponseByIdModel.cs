using System.ComponentModel.DataAnnotations;
using System;

namespace SELVOLIN.MSS.Model.System
{
    #region -- 列表数据表格形式 响应参数 --

    /// <summary>
    /// 部门组表 列表数据表格形式 响应参数
    /// </summary>
    public class DepartGroupResponseByIdModel : BaseResponseModel
    {
        /// <summary>
        /// This data type does not derive from BaseResponseDataID, unlike the table row type. It
        /// carries the same name, description and audit fields.
        /// </summary>
        public DepartGroupResponseByIdData data { get; set; }
    }

    /// <summary>
    /// 部门组表 列表数据表格形式 响应参数
    /// </summary>
    public class DepartGroupResponseByIdData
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

        /// <summary>
        /// 创建人
        /// 
        /// </summary>
        [Display(Name = "创建人")]
        public string Creator { get; set; }

        /// <summary>
        /// 创建时间
        /// 
        /// </summary>
        [Display(Name = "创建时间")]
        public DateTime? CreateTime { get; set; }

        /// <summary>
        /// 修改人
        /// 
        /// </summary>
        [Display(Name = "修改人")]
        public string Updater { get; set; }

        /// <summary>
        /// 修改时间
        /// 
        /// </summary>
        [Display(Name = "修改时间")]
        public DateTime? UpdateTime { get; set; }
    }
    #endregion
}
