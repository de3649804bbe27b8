/*
 * Holds the filter values for the paged operator table: account, name, start and end time,
 * department group name and account status, all as strings. The paging members come from
 * BaseTableRequestModel. The outer wrapper derives from BaseResponseModel and nests these filters
 * under data.
 */
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model.System
{
    public class OperatorInfoRequestTableModel : BaseResponseModel
    {
        public OperatorInfoRequestTableData data { get; set; }
    }
    /// <summary>
    /// The properties and display names match the export filters, so one set of filter values fits
    /// both.
    /// </summary>
    public class OperatorInfoRequestTableData : BaseTableRequestModel
    {
        /// <summary>
        /// 用户帐号
        /// </summary>
        [Display(Name = "登录帐户")]
        public string A004001 { get; set; }

        /// <summary>
        /// A004002
        /// </summary>
        [Display(Name = "姓名")]
        public string A004002 { get; set; }

        /// <summary>
        /// 开始时间
        /// </summary>
        [Display(Name = "开始时间")]
        public string A004005 { get; set; }

        /// <summary>
        /// 结束时间
        /// </summary>
        [Display(Name = "结束时间")]
        public string A004006 { get; set; }

        /// <summary>
        /// 部门名称
        /// </summary>
        [Display(Name = "部门组名称")]
        public string A002001 { get; set; }

        /// <summary>
        /// A004007
        /// </summary>
        [Display(Name = "账户状态")]
        public string A004007 { get; set; }
    }
}
