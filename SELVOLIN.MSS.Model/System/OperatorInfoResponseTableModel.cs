/*
 * Shapes one page of operator rows for a table view. Each OperatorInfoResponseTableData row holds
 * the account, name, validity period, department group name, consecutive password error count, MAC
 * control value, bound phone, last login time and IP, and account status. Here the dates are
 * DateTime and the status is an int, while the request filters carry them as strings. A004010 is
 * nullable, so a row can lack a last login time.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model.System
{
    public class OperatorInfoResponseTableModel : BaseTableResponseModel
    {
        public List<OperatorInfoResponseTableData> data { get; set; }
    }
    /// <summary>
    /// The row identifier comes from BaseResponseDataID; the rest are per-account columns labelled
    /// by their Display attributes.
    /// </summary>
    public class OperatorInfoResponseTableData : BaseResponseDataID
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
        public DateTime A004005 { get; set; }

        /// <summary>
        /// 结束时间
        /// </summary>
        [Display(Name = "结束时间")]
        public DateTime A004006 { get; set; }

        /// <summary>
        /// 部门名称
        /// </summary>
        [Display(Name = "部门组名称")]
        public string A002001 { get; set; }

        /// <summary>
        /// A004008
        /// </summary>
        [Display(Name = "连续错误密码数")]
        public int A004008 { get; set; }

        /// <summary>
        /// A004009
        /// </summary>
        [Display(Name = "管控MAC地址")]
        public string A004009 { get; set; }

        /// <summary>
        /// A004012
        /// </summary>
        [Display(Name = "绑定手机")]
        public string A004012 { get; set; }

        /// <summary>
        /// A004010
        /// </summary>
        [Display(Name = "最后登录时间")]
        public DateTime?  A004010 { get; set; }
        /// <summary>
        /// A004011
        /// </summary>
        [Display(Name = "登录IP")]
        public string A004011 { get; set; }
        /// <summary>
        /// A004007
        /// </summary>
        [Display(Name = "账户状态")]
        public int A004007 { get; set; }
    }
}
