/*
 * Request body for reinstating an employee. The outer model inherits BaseRequestModel and carries
 * one EmployeeReinstatementRequestData under data, which names the employee and gives the
 * reinstatement date, the reason and an operation password.
 */
using SELVOLIN.MSS.Common;
using System;
using System.ComponentModel.DataAnnotations;

namespace SELVOLIN.MSS.Model.Employee
{
    public class EmployeeReinstatementRequestModel : BaseRequestModel
    {
        public EmployeeReinstatementRequestData data { get; set; }
    }

    public class EmployeeReinstatementRequestData: BaseRequestDataById
    {
        [Display(Name = "员工ID")]
        public int C002ID { get; set; }

        /// <summary>
        /// Non-nullable, so an omitted reinstatement date reads as DateTime.MinValue, not null.
        /// </summary>
        [Display(Name = "复职日期")]
        public DateTime C030001 { get; set; }

        [Display(Name = "复职原因")]
        public string C030002 { get; set; }

        [Display(Name = "操作密码")]
        public string A004003 { get; set; }
    }
}
