/*
 * Holds the filter values for exporting operator accounts: account, name, start and end time,
 * department group name and account status. The dates and status are strings, not the DateTime and
 * int types used in the account records, so they pass through as text. The members of
 * BaseRequestDataExportFields come along through inheritance. The filter set matches
 * OperatorInfoRequestTableData.
 */
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model.System
{
    public class OperatorInfoRequestExportModel : BaseRequestModel
    {
        public OperatorInfoRequestExportData data { get; set; }
    }

    /// <summary>
    /// Every filter is a nullable string, so any of them can be left unset.
    /// </summary>
    public class OperatorInfoRequestExportData : BaseRequestDataExportFields
    {
        /// <summary>
        /// 用户帐号
        /// </summary>
        [Display(Name = "登录帐户")]
        public string A004001 { get; set; }

        /// <summary>
        /// 用户名称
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
