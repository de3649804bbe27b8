using System.ComponentModel.DataAnnotations;
using System.Collections.Generic;
using System;

namespace SELVOLIN.MSS.Model.System
{
    #region -- 列表数据表格形式 响应参数 --

    /// <summary>
    /// 部门组表 列表数据表格形式 响应参数
    /// </summary>
    public class DepartGroupResponseTableModel: BaseTableResponseModel
    {
        /// <summary>
        /// This holds one page of group rows, and the paging details come from
        /// BaseTableResponseModel. CreateTime and UpdateTime are nullable, so a row may have no
        /// time set.
        /// </summary>
        public List<DepartGroupResponseTableData> data { get; set; }
    }

    /// <summary>
    /// 部门组表 列表数据表格形式 响应参数
    /// </summary>
    public class DepartGroupResponseTableData: BaseResponseDataID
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
